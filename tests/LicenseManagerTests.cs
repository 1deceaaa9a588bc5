using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Alnotor.Warehouse;
using LicenseManagerProgram;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The licence manager against the server stand-in (stubs/Servers), started on this build's server folder
    /// (tests/bin/Debug/Server), as .ci/run does.
    /// </summary>
    public class LicenseManagerTests : IDisposable
    {
        readonly string licenceFolder = licenseInformation.GetLicensePaths()[0];
        // The terminal server's folder, two levels above the application base as the code finds it.
        readonly string serverFolder = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ApplicationBase)), "Server");
        readonly string temporary = Path.Combine(Path.GetTempPath(), "licences-" + Guid.NewGuid().ToString("N"));

        public LicenseManagerTests()
        {
            Directory.CreateDirectory(licenceFolder);
            Directory.CreateDirectory(temporary);
        }

        public void Dispose()
        {
            foreach (string file in Directory.GetFiles(licenceFolder))
                File.Delete(file);
            foreach (string name in new[] { "LicenseInfo.xml", "Devices.xml", "Alnotor.MobileSMARTS.Server.exe.config" })
                File.Delete(Path.Combine(serverFolder, name));
            Directory.Delete(temporary, true);
        }

        internal static string Licence(string terminals)
        {
            return "<License><Application>" + License.GetNameOfProduct() + "</Application><LicenseData><![CDATA[<Data><Terminals>"
                + terminals + "</Terminals></Data>]]></LicenseData></License>";
        }

        string WriteFile(string name, string text)
        {
            string path = Path.Combine(temporary, name);
            File.WriteAllText(path, text);
            return path;
        }

        void WriteServerFile(string name, string text)
        {
            File.WriteAllText(Path.Combine(serverFolder, name), text);
        }

        void SetServerPort(string port)
        {
            WriteServerFile("Alnotor.MobileSMARTS.Server.exe.config", "<configuration><appSettings><add key=\"serverPort\" value=\"" + port + "\" /></appSettings></configuration>");
        }

        static List<string> RunProgram(params string[] args)
        {
            using (Dialogs dialogs = new Dialogs())
            {
                typeof(GetLicense).Assembly.EntryPoint.Invoke(null, new object[] { args });
                return dialogs.Messages;
            }
        }

        [Fact]
        public void GetLicenseWindowAsksForAKeyAndShowsTheRefusalWithRetry()
        {
            using (Dialogs dialogs = new Dialogs())
            using (GetLicense form = new GetLicense("T-001"))
            {
                form.Show();
                Panel keyPanel = Dialogs.Find<Panel>(form, "pInsertKey");
                for (int waited = 0; !keyPanel.Visible && waited < 10000; waited += 50)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.True(keyPanel.Visible);

                Dialogs.Find<Button>(form, "bGetLicense").PerformClick();
                Assert.Equal(new[] { "Получение лицензии" }, dialogs.Captions);
                Assert.True(keyPanel.Visible);

                TextBox code = Dialogs.Find<TextBox>(form, "tbCode");
                code.Text = "KEY-1";
                Dialogs.Find<Button>(form, "bGetLicense").PerformClick();
                string text = Dialogs.Find<RichTextBox>(form, "rtbInfo").Text;
                Assert.Contains("по коду \"KEY-1\", для терминала \"T-001\"", text);
                Assert.Contains("Ключ активации не принят сервером лицензий", text);
                Assert.False(keyPanel.Visible);
                Button retry = Dialogs.Find<Button>(form, "bRepeat");
                Assert.True(retry.Visible);

                retry.PerformClick();
                Assert.True(keyPanel.Visible);
                Assert.Equal("", code.Text);
                Assert.False(form.Flag);
                Assert.Empty(Directory.GetFiles(licenceFolder));
            }
        }

        [Fact]
        public void SavedLicenceIsFoundByTheScanWithItsTerminals()
        {
            string name = FileManager.GetNameForLicense("T-001", License.GetNameOfProduct());
            FileManager.SaveLicenseFromSite(Licence("<Terminal>T-001</Terminal>"), name);

            List<licenseInformation> licences = licenseInformation.GetCurrentLicense();

            licenseInformation licence = Assert.Single(licences);
            Assert.Equal(name, Path.GetFileName(licence.licencePath));
            Assert.Equal(License.GetNameOfProduct(), licence.licenceInformation.Application);
            Assert.Equal("T-001", Assert.Single(licence.deviceInformation).DeviceId);
        }

        [Fact]
        public void LicensedDevicesMergeRepeatedTerminalsSkipBlankOnesAndReadBools()
        {
            string file = WriteFile("lic1.xml", Licence(
                "<Terminal Active=\"TRUE\" Model=\"X\">A</Terminal><Terminal> </Terminal>"
                + "<Terminal Blocked=\"false\" Model=\"Y\" Note=\"\">A</Terminal><Terminal Count=\"1\">B</Terminal>"));

            DeviceInfoCollection devices = licenseInformation.GetLicensedDevices(file, License.GetNameOfProduct());

            Assert.Equal(new[] { "A", "B" }, devices.ConvertAll(d => d.DeviceId));
            Assert.Equal(true, devices[0].GetField("Active"));
            Assert.Equal(false, devices[0].GetField("Blocked"));
            Assert.Equal("Y", devices[0].GetField("Model"));
            Assert.Null(devices[0].GetField("Note"));
            Assert.Equal("1", devices[1].GetField("Count"));
        }

        [Fact]
        public void LicenceDataThatIsNotXmlGivesNoDevices()
        {
            string file = WriteFile("lic1.xml", "<License><Application>X</Application><LicenseData>not xml</LicenseData></License>");

            Assert.Null(licenseInformation.GetLicensedDevices(file, "X"));
        }
   
        [Fact]
        public void PlainStartListsTheLicencesWithTerminalsAndTheServersView()
        {
            File.WriteAllText(Path.Combine(licenceFolder, "lic1.xml"), Licence("<Terminal>T-001</Terminal><Terminal>T-002</Terminal>"));
            File.WriteAllText(Path.Combine(licenceFolder, "lic2.xml"), Licence("<Terminal>T-003</Terminal>"));
            File.WriteAllText(Path.Combine(licenceFolder, "other.xml"), Licence("<Terminal>T-007</Terminal>"));
            WriteServerFile("LicenseInfo.xml", "<DeviceInfoCollection><CurrentDeviceInfo DeviceId=\"T-001\" /></DeviceInfoCollection>");
            WriteServerFile("Devices.xml", "<DeviceInfoCollection><CurrentDeviceInfo DeviceId=\"T-001\" Model=\"CT60\" /><CurrentDeviceInfo DeviceId=\"T-009\" /></DeviceInfoCollection>");
            SetServerPort("");

            string report = Assert.Single(RunProgram());

            Assert.Equal("Лицензия: \"lic1.xml\"\r\n    Терминалы:\r\n T-001\r\n T-002\r\n"
                + "Лицензия: \"lic2.xml\"\r\n    Терминалы:\r\n T-003\r\n"
                + "Сервер терминалов\r\n    Лицензия:\r\n T-001\r\n    Устройства:\r\n T-001\r\n T-009\r\n", report);
        }

        [Fact]
        public void AddCopiesTheLicenceFileAndReportsIt()
        {
            string file = WriteFile("lic9.xml", Licence("<Terminal>T-009</Terminal>"));

            string report = Assert.Single(RunProgram("/add", file));

            Assert.StartsWith("Файл лицензии успешно добавлен.", report);
            Assert.Contains(" T-009\r\n", report);
            Assert.Equal("T-009", Assert.Single(licenseInformation.GetCurrentLicense()).deviceInformation[0].DeviceId);
        }

        [Fact]
        public void AddedLicenceReportNamesEachReadableFile()
        {
            string first = WriteFile("lic1.xml", Licence("<Terminal>T-001</Terminal>"));
            string second = WriteFile("lic2.xml", Licence(""));
            string broken = WriteFile("lic3.xml", "broken");

            string one = licenseInformation.getInformationAboutAddedLicense(new[] { first });
            string two = licenseInformation.getInformationAboutAddedLicense(new[] { first, broken, second });

            Assert.Equal("Файл лицензии успешно добавлен. Теперь можно удалить временный файл.\r\nДобавленные лицензии:\r\n"
                + "Лицензия: \"" + first + "\"\r\n    Терминалы:\r\n T-001\r\n", one);
            Assert.Equal("Файлы лицензий успешно добавлены. Теперь можно удалить временные файлы.\r\nДобавленные лицензии:\r\n"
                + "Лицензия: \"" + first + "\"\r\n    Терминалы:\r\n T-001\r\n"
                + "Лицензия: \"" + second + "\"\r\n    Терминалы:\r\nДанные о терминах не обнаружены в лицензии.", two);
            Assert.Null(licenseInformation.getInformationAboutAddedLicense(new string[0]));
            Assert.Null(licenseInformation.getInformationAboutAddedLicense(null));
        }

        [Fact]
        public void EmptyServerRepliesGiveNoCollections()
        {
            infoFromServer info = new LocalServer().GetTerminals();

            Assert.Null(info.license);
            Assert.Null(info.devices);
        }

        [Fact]
        public void ServerThatIsDownIsLoggedAndRethrown()
        {
            SetServerPort("9599");
            long logged = File.Exists(Alnotor.Log.FilePath) ? new FileInfo(Alnotor.Log.FilePath).Length : 0;

            Assert.ThrowsAny<WebException>(() => new LocalServer().GetTerminals());

            using (FileStream log = File.OpenRead(Alnotor.Log.FilePath))
            {
                log.Seek(logged, SeekOrigin.Begin);
                Assert.Contains("WebException", new StreamReader(log).ReadToEnd());
            }
        }

        [Fact]
        public void LicenceProblemCodesEqualTheirPositions()
        {
            List<LicenseProblem> rules = LicenseProblem.Generaterules();

            Assert.Equal(10, rules.Count);
            for (int i = 0; i < rules.Count; i++)
                Assert.Equal(i, rules[i].code);
        }

        [Fact]
        public void HandleMadeFromBytesReadsBackAsAString()
        {
            Encoding encoding = Marshal.SystemDefaultCharSize == 2 ? Encoding.Unicode : Encoding.UTF8;

            using (HGlobalSafeHandle handle = new HGlobalSafeHandle(encoding.GetBytes("терминал\0")))
                Assert.Equal("терминал", handle.ToString());
        }
    }
}
