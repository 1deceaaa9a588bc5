/*
 * Reads license XML files from disk and pulls out the terminals each one covers. GetCurrentLicense
 * scans the Server\Licenses folder for lic*.xml files; for each file it asks
 * Alnotor.Licensing.LicenseManager for the LicensingInfo and then parses its LicenseData with
 * GetLicensedDevices. getInformationAboutAddedLicense does the same for a given list of files, but
 * builds a readable report instead of a list. LicenseProblem holds a fixed table of problem
 * descriptions, each with a severity status and a numeric code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Alnotor.Licensing;
using System.Security.Cryptography;
using Microsoft.Win32.SafeHandles;

using Alnotor.Warehouse;


namespace LicenseManagerProgram
{
    public class licenseInformation
    {
        /// <summary>
        /// Shared for the life of the process; a file enters it the first time it fails to load, so
        /// each broken file is logged only once even when GetCurrentLicense runs repeatedly.
        /// </summary>
        public static List<string> licenseWithError = new List<string>();


        /// <summary>
        /// Filled together by the loaders below: the file's parsed LicensingInfo, the terminals
        /// from its LicenseData, and the file path.
        /// </summary>
        public LicensingInfo licenceInformation;   
        public DeviceInfoCollection deviceInformation ;   
        public string licencePath;

        static string GetDriverAppDataLicenseFolder()
        {
            // Creates the folder when it is missing, so the returned path exists.
            string licenseFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Alnotor\\Driver1C\\Лицензии терминалов");
            if (!Directory.Exists(licenseFolder))
                Directory.CreateDirectory(licenseFolder);

            return licenseFolder;
        }

        public static string[] GetLicensePaths()
        {
            // Only slot 0 is filled; slot 1 stays null, and GetCurrentLicense skips null entries.
            string[] path = new string[2];

            string folder = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            // Two GetDirectoryName calls step from the application folder, with its trailing
            // separator, to its parent, as in LocalServer.GetServerConfigPath.
            string parentFolder = Path.GetDirectoryName(Path.GetDirectoryName(folder));
            path[0] = Path.Combine(parentFolder, @"Server\Licenses\");

            return path;
        }

        public static string getInformationAboutAddedLicense(string[] addedLicense)
        {
            string info = "";

            // Null or empty input returns null rather than an empty string, so callers can tell
            // that nothing was added.
            if ((addedLicense != null) && (addedLicense.Length > 0))
            {
                // One file gets a singular header and several files get a plural one.
                if (addedLicense.Length == 1)
                {
                    info = "Файл лицензии успешно добавлен. Теперь можно удалить временный файл.\r\n";
                }
                else
                {
                    info = "Файлы лицензий успешно добавлены. Теперь можно удалить временные файлы.\r\n";
                }

                info += "Добавленные лицензии:\r\n";
                foreach (string file in addedLicense)
                {
                    if (file != null)
                    {
                        try
                        {
                             licenseInformation licInfo = new licenseInformation();
                            licInfo.licencePath = file;

                            // Each file is read twice: once here and again inside
                            // GetLicensedDevices.
                            licInfo.licenceInformation = Alnotor.Licensing.LicenseManager.GetLicensingInfo(file);
                            licInfo.deviceInformation = licenseInformation.GetLicensedDevices(file,licInfo.licenceInformation.Application);

                            info += "Лицензия: \"" + file + "\"" + "\r\n" + "    Терминалы:" + "\r\n";
                             if (licInfo.deviceInformation.Count > 0)
                             {
                                 foreach (CurrentDeviceInfo device in licInfo.deviceInformation)
                             {
                                 info += " " + device.DeviceId + "\r\n";
                             }
                             }
                             else
                                 info+="Данные о терминах не обнаружены в лицензии.";
                        }
                        catch (Exception exc)
                        {
                            // A failing file is logged with its path, and the loop goes on with
                            // the next one.
                            Alnotor.Log.Write("Произошла ошибка при добавлении лицензии: " + file + "\r\n" + exc.Message);
                        }
                    }
                }
            }
            else
                info = null;

            return info;
        }

        public static List<licenseInformation> GetCurrentLicense()
        {
             List<licenseInformation> licenseInfo = new List<licenseInformation>();

            string[] currentPaths = licenseInformation.GetLicensePaths();

            foreach (string path in currentPaths)
            {
                if (path != null)
                {
                    // A missing license folder ends the whole process right after the message box,
                    // so nothing below runs for such an install.
                    if (!Directory.Exists(path))
                    {
                        MessageBox.Show("Менеджер лицензий установлен неверно. Работа приложения будет завершена.", "",
                                   MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        Environment.Exit(0);
                    }

                    // Only files matching lic*.xml directly in the folder are read; subfolders are
                    // not searched.
                    string[] licenseList = Directory.GetFiles(path, "lic*.xml");

                    foreach (string lic in licenseList)
                    {
                        try
                        {
                            licenseInformation licInfo = new licenseInformation();
                            licInfo.licencePath = lic;

                            licInfo.licenceInformation = Alnotor.Licensing.LicenseManager.GetLicensingInfo(lic);
                            licInfo.deviceInformation = licenseInformation.GetLicensedDevices(lic, licInfo.licenceInformation.Application);

                            // A file is added only after both reads succeed, so the result holds
                            // no half-filled entries.
                            licenseInfo.Add(licInfo);
                        }
                        catch (Exception exc)
                        {
                            // List.Find returns null when the path is not yet in the list, which
                            // marks a first failure.
                            String errorFile = licenseWithError.Find(curlic => curlic == lic);                            
                            if (errorFile == null || errorFile == "")
                            {
                                licenseWithError.Add(lic);
                                Alnotor.Log.Write(exc.Message);
                            }                          
                        }
                    }
                }
            }

            return licenseInfo;
        }

        public static DeviceInfoCollection GetLicensedDevices(string licFile, string productName)
        {
            DeviceInfoCollection devices = new DeviceInfoCollection();

            // The LicenseData of this info is parsed as an XML document below; a parse failure
            // returns null rather than an empty collection.
            LicensingInfo currentLi = Alnotor.Licensing.LicenseManager.GetLicensingInfo(licFile);

            XmlDocument docLD = new XmlDocument();
            // With no resolver, external DTDs and entities referenced in the license data are not
            // fetched.
            docLD.XmlResolver = null;
            try
            {
                docLD.LoadXml(currentLi.LicenseData);
            }
            catch (Exception)
            {
                return null;
            }
            // descendant:: finds the first Terminals element at any depth under the root; when
            // there is none, the empty collection is returned.
            XmlNode licensesLD = docLD.DocumentElement.SelectSingleNode("descendant::Terminals");
            if (licensesLD != null)
            {
                foreach (XmlElement node in licensesLD.ChildNodes)
                {
                    // The comparison ignores case, so "terminal" and "TERMINAL" also match;
                    // children with other names are ignored.
                    if (string.Compare(node.LocalName, "Terminal", true) == 0)
                    {
                        // Blank or whitespace-only terminal entries are skipped, and the id is
                        // trimmed before use.
                        if (string.IsNullOrEmpty(node.InnerText.Trim()))
                        {
                            continue;
                        }

                        string deviceId = node.InnerText.Trim();

                        // Repeated ids merge into one entry: a later Terminal element with the
                        // same id updates the fields of the first one, which is added to the
                        // collection only once.
                        CurrentDeviceInfo info = (CurrentDeviceInfo)devices.FindByDeviceId(deviceId);
                        bool IsNewInfo = false;
                        if (info == null)
                        {
                            info = new CurrentDeviceInfo();

                            info.DeviceId = deviceId;

                            IsNewInfo = true;
                        }

                        foreach (XmlAttribute attribute in node.Attributes)
                            if (!String.IsNullOrEmpty(attribute.Value))
                            {
                                // Example: A="True" stores the bool true under "A", while A="5"
                                // stores the string "5"; empty attribute values are skipped and
                                // leave fields unchanged.
                                if (attribute.Value.ToLower() == "true" || attribute.Value.ToLower() == "false")
                                    info.SetField(attribute.Name, bool.Parse(attribute.Value));
                                else
                                    info.SetField(attribute.Name, attribute.Value);
                            }

                        if (IsNewInfo)
                        {
                            devices.Add(info);
                        }
                    }
                }
            }

            return devices;
        }



    }




    /// <summary>
    /// One entry of the problem table: the text shown, a severity status and an identifying code.
    /// </summary>
    public class LicenseProblem
    {
        public string description;
        public int status;
        public int code;

        public LicenseProblem(string description, int status, int code)
        {
            this.description = description;
            this.status = status;
            this.code = code;
        }

        // status = 2 - bad license, you can work
        // status = 3 - bad license, you couldn't work
        public static List<LicenseProblem> Generaterules()
        {
            // Each code equals the entry's position, 0 through 9, so the list can be indexed by
            // code. Codes 1, 3 and 7 have status 2; all others have status 3.
            return new List<LicenseProblem>() {
            new LicenseProblem("Лицензия от другого продукта", 3, 0),
            new LicenseProblem("Данный терминал имеет несколько лицензий. Перейдите в расширенный режим для просмотра подробной информации.", 2, 1),
            new LicenseProblem("Данный терминал забанен", 3, 2),
            new LicenseProblem("Обнаружена лицензия от другого продукта", 2, 3),
            new LicenseProblem("Срок действия лицензии истек", 3, 4),
            new LicenseProblem("Терминал не лицензирован", 3, 5),
            new LicenseProblem("Лицензия не подтверждена сервером терминалов", 3, 6),
            new LicenseProblem("Данный терминал не подключен к серверу", 2, 7),
            new LicenseProblem("Произошла ошибка при проверке лицензии. Корректная работа не гарантируется", 3, 8),
            new LicenseProblem("изменяемый текст, для ошибки по эксэпшену", 3, 9)
        };
        }
    }




}
