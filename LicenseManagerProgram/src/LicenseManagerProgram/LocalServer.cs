/*
 * Wraps a SOAP proxy to the local DataStorage web service and turns its XML replies into
 * DeviceInfoCollection objects. The proxy is built by CheckInitialization, and its URL is made
 * from "localhost" and the serverPort setting read from the server's config file one folder above
 * this application. GetTerminals fetches the license info and then the device list; an error in
 * either call is logged and rethrown.
 */
using System;
using System.Xml;
using Alnotor.Warehouse;

namespace LicenseManagerProgram
{
    /// <summary>
    /// Pair of collections returned by GetTerminals; either may be null when the service returns an
    /// empty string or an object of another type.
    /// </summary>
    public class infoFromServer
    {
        public DeviceInfoCollection license;
        public DeviceInfoCollection devices;
    }

    class LocalServer
    {
        Alnotor.DataCollection.Xml.XmlSerializer serializer;
        public LicenseManagerProgram.localhost.DataStorage dataStorage;

        public bool checkServer = true;

        public LocalServer()
        {
            serializer = new Alnotor.DataCollection.Xml.XmlSerializer();

            // The connection is made at construction; later calls create it again only if
            // dataStorage is null.
            CheckInitialization();
        }

        private string GetServerConfigPath()
        {
            string folder = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            // With ApplicationBase "C:\Prog\Manager\", the first GetDirectoryName strips the
            // trailing separator to give "C:\Prog\Manager" and the second gives "C:\Prog", so the
            // config is looked up under "C:\Prog\Server\".
            string parentFolder = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(folder));
            return System.IO.Path.Combine(parentFolder, @"Server\Alnotor.MobileSMARTS.Server.exe.config");
        }

        private string GetPort()
        {
            Special.Configuration.ConfigurationFile file = new Special.Configuration.ConfigurationFile(GetServerConfigPath());
            string confPort = file.AppSettings["serverPort"];
            // An empty serverPort value falls back to 9500.
            if (confPort == "")
            {
                confPort = "9500";
            }
            return confPort;
        }

        private string FormatWebServiceAddress()
        {
            string res = "localhost";
            if (res.IndexOf('/') < 0)
            {
                if (res.IndexOf(':') < 0)
                {
                    string port = GetPort();
                    if (port != "") res = string.Format("{0}:{1}", res, port);
                }
                res = string.Format("http://{0}/DataStorage.asmx", res);
            }
            return res;
        }

        private LicenseManagerProgram.localhost.DataStorage CreateServerConnection()
        {
            LicenseManagerProgram.localhost.DataStorage res = new LicenseManagerProgram.localhost.DataStorage();
            string address = FormatWebServiceAddress();
            // If setting Url throws, the error is logged and the address is formatted and assigned
            // once more; a second failure is only logged, and the proxy is returned either way.
            try
            {
                res.Url = address;
            }
            catch (Exception err)
            {
                Alnotor.Log.Write(address, err);
                address = FormatWebServiceAddress();
                try
                {
                    res.Url = address;
                }
                catch (Exception err2)
                {
                    Alnotor.Log.Write(address, err2);
                }
            }
            return res;
        }

        void CreateConnection()
        {
            dataStorage = CreateServerConnection();
        }

        public void CheckInitialization()
        {
            if (dataStorage == null)
                CreateConnection();
        }

        private static void ProcessException(Exception exp, string message)
        {
            Alnotor.Log.Write(message, exp);
        }

        public DeviceInfoCollection GetLicenseInfo()
        {
            try
            {
                CheckInitialization();
                // The "as" cast yields null when the reply deserializes to another type, and
                // LoadObjectFromString yields null for an empty reply.
                return LoadObjectFromString(dataStorage.GetLicenseInfo()) as DeviceInfoCollection;
            }
            catch (Exception e)
            {
                // Logged with an empty message, then rethrown by a bare throw so the original
                // stack trace is kept.
                ProcessException(e, "");
                throw;
            }
        }

        public DeviceInfoCollection GetDevices()
        {
            try
            {
                CheckInitialization();
                return LoadObjectFromString(dataStorage.GetDevices()) as DeviceInfoCollection;
            }
            catch (Exception e)
            {
                ProcessException(e, "");
                throw;
            }
        }

        private object LoadObjectFromString(string objectXml)
        {
            // Null or empty XML maps to null instead of being passed to the serializer.
            if (objectXml == null || objectXml == "")
                return null;
            return serializer.Deserialize(objectXml);
        }

        public infoFromServer GetTerminals()
        {
            infoFromServer info = new infoFromServer();
            // GetLicenseInfo runs first; if it throws, GetDevices is not called and the exception
            // reaches the caller.
            info.license = GetLicenseInfo();
            info.devices = GetDevices();

            return info;
        }
    }
}
