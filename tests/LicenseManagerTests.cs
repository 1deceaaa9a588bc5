using System;
using System.Collections.Generic;
using System.IO;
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

        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void GetLicenseWindowAsksForAKeyAndShowsTheRefusalWithRetry()
        {
            using (Dialogs dialogs = new Dialogs())
            using (GetLicense form = new GetLicense("T-001"))
            {
                form.Show();
                Panel keyPanel = Find<Panel>(form, "pInsertKey");
                for (int waited = 0; !keyPanel.Visible && waited < 10000; waited += 50)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.True(keyPanel.Visible);

                Find<Button>(form, "bGetLicense").PerformClick();
                Assert.Equal(new[] { "Получение лицензии" }, dialogs.Captions);
                Assert.True(keyPanel.Visible);

                TextBox code = Find<TextBox>(form, "tbCode");
                code.Text = "KEY-1";
                Find<Button>(form, "bGetLicense").PerformClick();
                string text = Find<RichTextBox>(form, "rtbInfo").Text;
                Assert.Contains("по коду \"KEY-1\", для терминала \"T-001\"", text);
                Assert.Contains("Ключ активации не принят сервером лицензий", text);
                Assert.False(keyPanel.Visible);
                Button retry = Find<Button>(form, "bRepeat");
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
    }
}
