using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Alnotor.Warehouse;

namespace LicenseManagerProgram
{
    static class Program
    {
        /// <summary>
        /// With no argument, shows the licences of the licence folder with their terminals and what the local
        /// terminal server reports. "/add file..." copies licence files into the licence folder and reports them.
        /// With a terminal id, gets the licence for that terminal; the exit code is 0 once it is got.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length == 0)
            {
                MessageBox.Show(GetReport(), "Менеджер лицензий");
                return 0;
            }
            if (args[0] == "/add")
            {
                List<string> added = new List<string>();
                for (int i = 1; i < args.Length; i++)
                    added.Add(FileManager.SaveLicenseFromSite(File.ReadAllText(args[i]), Path.GetFileName(args[i])));
                MessageBox.Show(licenseInformation.getInformationAboutAddedLicense(added.ToArray()), "Менеджер лицензий");
                return 0;
            }
            GetLicense form = new GetLicense(args[0]);
            Application.Run(form);
            return form.Flag ? 0 : 1;
        }

        static string GetReport()
        {
            string info = "";
            foreach (licenseInformation licInfo in licenseInformation.GetCurrentLicense())
                info += "Лицензия: \"" + Path.GetFileName(licInfo.licencePath) + "\"\r\n    Терминалы:\r\n" + GetDeviceList(licInfo.deviceInformation);
            try
            {
                infoFromServer server = new LocalServer().GetTerminals();
                info += "Сервер терминалов\r\n    Лицензия:\r\n" + GetDeviceList(server.license) + "    Устройства:\r\n" + GetDeviceList(server.devices);
            }
            catch (Exception exc)
            {
                info += "Сервер терминалов недоступен: " + exc.Message;
            }
            return info;
        }

        static string GetDeviceList(DeviceInfoCollection devices)
        {
            string info = "";
            if (devices != null)
                foreach (CurrentDeviceInfo device in devices)
                    info += " " + device.DeviceId + "\r\n";
            return info;
        }
    }
}
