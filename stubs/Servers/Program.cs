// Stand-in for the two servers the licence manager talks to, which are not rebuilt here:
// - the licence server (LicenseService.asmx, default http://localhost:8090/): it always refuses, with no
//   existing licence for any terminal and a SOAP fault for any key;
// - the local terminal server (DataStorage.asmx on localhost, port serverPort of the server's config file,
//   default 9500): GetLicenseInfo and GetDevices answer with the text of LicenseInfo.xml and Devices.xml
//   in the server's folder, "" when a file is absent.
// Usage: mono Servers.exe <server folder> [licence server prefix]
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;
using Special.Configuration;

namespace Servers
{
    class Program
    {
        const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        static void Main(string[] args)
        {
            string serverFolder = Path.GetFullPath(args[0]);
            string port = new ConfigurationFile(Path.Combine(serverFolder, "Alnotor.MobileSMARTS.Server.exe.config")).AppSettings["serverPort"];
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + (port == "" ? "9500" : port) + "/");
            listener.Prefixes.Add(args.Length > 1 ? args[1] : "http://localhost:8090/");
            listener.Start();
            Console.WriteLine("Listening on " + string.Join(", ", listener.Prefixes));
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, serverFolder);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
                context.Response.Close();
            }
        }

        static void Answer(HttpListenerContext context, string serverFolder)
        {
            XmlDocument request = new XmlDocument();
            request.XmlResolver = null;
            request.Load(context.Request.InputStream);
            XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
            names.AddNamespace("soap", SoapNamespace);
            XmlElement call = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", names);
            string service = Path.GetFileName(context.Request.Url.AbsolutePath);
            Console.WriteLine(service + " " + call.LocalName);

            if (service.Equals("DataStorage.asmx", StringComparison.OrdinalIgnoreCase)
                && (call.LocalName == "GetLicenseInfo" || call.LocalName == "GetDevices"))
            {
                string file = Path.Combine(serverFolder, call.LocalName == "GetLicenseInfo" ? "LicenseInfo.xml" : "Devices.xml");
                Reply(context, 200, Result(call, File.Exists(file) ? File.ReadAllText(file) : ""));
            }
            else if (service.Equals("LicenseService.asmx", StringComparison.OrdinalIgnoreCase) && call.LocalName == "GetExistedLicense")
                Reply(context, 200, Result(call, null));
            else if (service.Equals("LicenseService.asmx", StringComparison.OrdinalIgnoreCase) && call.LocalName == "GetLicense")
                Reply(context, 500, "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>Ключ активации не принят сервером лицензий</faultstring></soap:Fault>");
            else
                context.Response.StatusCode = 404;
        }

        /// <summary>The response element of a call; a null result is left out, which the client reads as null.</summary>
        static string Result(XmlElement call, string result)
        {
            string name = call.LocalName;
            return "<" + name + "Response xmlns=\"" + call.NamespaceURI + "\">"
                + (result == null ? "" : "<" + name + "Result>" + SecurityElement.Escape(result) + "</" + name + "Result>")
                + "</" + name + "Response>";
        }

        static void Reply(HttpListenerContext context, int status, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNamespace + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
