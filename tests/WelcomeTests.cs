using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Welcome;
using Xunit;

namespace Tests
{
    public class WelcomeTests : IDisposable
    {
        const string DriverKey = @"SOFTWARE\Cleverence Soft\Driver1C WiFi Prof";
        static readonly string CommonData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        static readonly string UserData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        readonly string folder = Path.Combine(Path.GetTempPath(), "welcome-" + Guid.NewGuid().ToString("N"));
        readonly string backups = Path.Combine(CommonData, "Cleverence", "Backups");
        readonly FakeProgram platform81;
        readonly FakeProgram launcher;

        public WelcomeTests()
        {
            Cleanup();
            platform81 = new FakeProgram(Path.Combine(folder, "1cv81", "1cv8.exe"));
            launcher = new FakeProgram(Path.Combine(folder, "1cv8", "common", "1cestart.exe"));
            Directory.CreateDirectory(Path.Combine(CommonData, "1C", "1CEStart"));
            File.WriteAllText(Path.Combine(CommonData, "1C", "1CEStart", "1CEStart.cfg"), "[1C:Enterprise 8]\r\nInstalledLocation=" + Path.Combine(folder, "1cv8") + "\r\n");
            Registry.LocalMachine.CreateSubKey(DriverKey).SetValue("Install Path", Path.Combine(folder, "driver"));
        }

        public void Dispose()
        {
            Cleanup();
            Directory.Delete(folder, true);
        }

        static void Cleanup()
        {
            foreach (string version in new[] { "81", "82", "83" })
            {
                Registry.ClassesRoot.DeleteSubKeyTree("V" + version + ".Application", false);
                Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{test-" + version + "}", false);
            }
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Cleverence Soft", false);
            if (Directory.Exists(Path.Combine(CommonData, "1C")))
                Directory.Delete(Path.Combine(CommonData, "1C"), true);
            if (Directory.Exists(Path.Combine(UserData, "1C")))
                Directory.Delete(Path.Combine(UserData, "1C"), true);
        }

        /// <summary>Registers a platform's COM server as its setup does: ProgID -> CLSID -> LocalServer32.</summary>
        static void Register(string version, string executable)
        {
            Registry.ClassesRoot.CreateSubKey("V" + version + @".Application\CLSID").SetValue("", "{test-" + version + "}");
            Registry.ClassesRoot.CreateSubKey(@"CLSID\{test-" + version + @"}\LocalServer32").SetValue("", executable);
        }

        void WriteBases(string text)
        {
            Directory.CreateDirectory(Path.Combine(UserData, "1C", "1Cv81"));
            File.WriteAllText(Path.Combine(UserData, "1C", "1Cv81", "ibases.v8i"), text);
        }

        string Processing(string name)
        {
            return "/execute" + Path.Combine(folder, "driver", "Обработки для 1С", name);
        }

        string Config()
        {
            return "/cWi-Fi Проф|" + backups;
        }

        [Fact]
        public void OneVersionIsStartedAtOnceThroughTheLauncher()
        {
            Register("82", platform81.Path);
            Setup1CForm form = new Setup1CForm();

            Assert.False(form.Initialize());

            Assert.Equal(new[] { "enterprise", Processing("(8.2, 8.3) Автоматическая настройка.epf"), Config() }, launcher.Arguments());
            Assert.Null(platform81.Arguments(0));
        }

        [Fact]
        public void SeveralVersionsShowTheirButtonsAndAClickStartsThatVersion()
        {
            Register("81", platform81.Path);
            Register("83", platform81.Path);
            WriteBases("[Склад]\r\nConnect=File=\"/bases/sklad\";\r\n");
            using (Setup1CForm form = new Setup1CForm())
            {
                Assert.True(form.Initialize());
                form.Show();

                Assert.True(Dialogs.Find<Button>(form, "btn1C81").Enabled);
                Assert.True(Dialogs.Find<Button>(form, "btn1C83").Enabled);
                Assert.False(Dialogs.Find<Button>(form, "btn1C82").Enabled);
                Assert.False(Dialogs.Find<Label>(form, "label81").Visible);
                Assert.False(Dialogs.Find<Label>(form, "label83").Visible);
                Assert.True(Dialogs.Find<Label>(form, "label82").Visible);

                Dialogs.Find<Button>(form, "btn1C81").PerformClick();

                Assert.Equal(new[] { "enterprise", "/f/bases/sklad", Processing("(8.1) Автоматическая настройка.epf"), Config() }, platform81.Arguments());
                Assert.Null(launcher.Arguments(0));
                Assert.True(form.IsDisposed || !form.Visible);
            }
        }

        [Theory]
        [InlineData("Connect=File=\"/bases/sklad\";", "/f/bases/sklad")]
        [InlineData("Connect=Srvr=\"srv\";Ref=\"acc\";", @"/ssrv\acc")]
        public void OneBaseOf81IsUsedAtOnce(string connect, string expected)
        {
            Register("81", platform81.Path);
            WriteBases("[Склад]\r\n" + connect + "\r\nID=1\r\n");

            Assert.False(new Setup1CForm().Initialize());

            Assert.Equal(expected, platform81.Arguments()[1]);
        }

        [Fact]
        public void SeveralBasesOf81AreChosenInTheChooser()
        {
            Register("81", platform81.Path);
            WriteBases("[Первая]\r\nConnect=File=\"/bases/first\";\r\n[Вторая]\r\nConnect=Srvr=\"srv\";Ref=\"second\";\r\n");
            using (Dialogs dialogs = new Dialogs(form =>
            {
                Dialogs.Find<ListBox>(form, "basesList").SelectedIndex = 1;
                Dialogs.Find<Button>(form, "okButton").PerformClick();
            }))
            {
                Assert.False(new Setup1CForm().Initialize());
                Assert.Equal(new[] { "Настройка 1С" }, dialogs.Captions);
            }

            Assert.Equal(@"/ssrv\second", platform81.Arguments()[1]);
        }

        [Fact]
        public void CancelInTheChooserStartsNothing()
        {
            Register("81", platform81.Path);
            WriteBases("[Первая]\r\nConnect=File=\"/bases/first\";\r\n[Вторая]\r\nConnect=File=\"/bases/second\";\r\n");
            using (new Dialogs(form => Dialogs.Find<Button>(form, "cancelButton").PerformClick()))
                Assert.False(new Setup1CForm().Initialize());

            Assert.Null(platform81.Arguments(1000));
        }

        [Theory]
        [InlineData("no version", "Настройка драйвера в 1С")]
        [InlineData("no install path", "Настройка 1С")]
        [InlineData("no executable", "Настройка 1С")]
        [InlineData("no 8.1 base", "Настройка 1С")]
        public void WhatIsMissingIsToldAndNothingStarts(string missing, string caption)
        {
            Register(missing == "no 8.1 base" ? "81" : "83", platform81.Path);
            if (missing == "no version")
                Registry.ClassesRoot.DeleteSubKeyTree("V83.Application");
            if (missing == "no install path")
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Cleverence Soft");
            if (missing == "no executable")
                File.Delete(launcher.Path);

            using (Dialogs dialogs = new Dialogs())
            {
                Assert.False(new Setup1CForm().Initialize());
                Assert.Equal(new[] { caption }, dialogs.Captions);
            }
            Assert.Null(launcher.Arguments(1000));
            Assert.Null(platform81.Arguments(0));
        }

        [Fact]
        public void DocumentationLinksOpenTheDocumentOnlyWhenOneIsGiven()
        {
            FakeProgram document = new FakeProgram(Path.Combine(folder, "doc", "manual.pdf"));
            using (Setup1CForm form = new Setup1CForm())
            {
                MethodInfo click = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic);
                LinkLabel link = Dialogs.Find<LinkLabel>(form, "linkLabel1");
                click.Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                Assert.Null(document.Arguments(1000));

                form.DocPath = document.Path;
                link = Dialogs.Find<LinkLabel>(form, "driverDocLabel");
                click.Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                Assert.NotNull(document.Arguments());
            }
        }
    }
}
