using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using DriverWiFiInstaller;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class InstallerTests : IDisposable
    {
        const string DriverKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Alnotor Soft\Driver 1C";
        readonly string dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Alnotor");
        readonly string target = Path.Combine(Path.GetTempPath(), "driver-" + Guid.NewGuid().ToString("N"));

        public InstallerTests()
        {
            Directory.CreateDirectory(Path.Combine(target, "Обработки для 1С", "Sub"));
            File.WriteAllText(Path.Combine(target, "Обработки для 1С", "Sub", "setup.epf"), "epf");
            Directory.CreateDirectory(Path.Combine(target, "Client Installer"));
            File.WriteAllText(Path.Combine(target, "Client Installer", "MobileSMARTS.exe.config"), "config");
            Directory.CreateDirectory(Path.Combine(target, "Batch", "DefaultDocuments"));
            File.WriteAllText(Path.Combine(target, "Batch", "DefaultDocuments", "doc.xml"), "doc");
            Cleanup();
        }

        public void Dispose()
        {
            Cleanup();
            Directory.Delete(target, true);
        }

        void Cleanup()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Alnotor Soft", false);
            if (Directory.Exists(dataFolder))
                Directory.Delete(dataFolder, true);
        }

        static void Install(params string[] parameters)
        {
            BatchInstaller installer = new BatchInstaller();
            installer.Context = new InstallContext();
            for (int i = 0; i < parameters.Length; i += 2)
                installer.Context.Parameters[parameters[i]] = parameters[i + 1];
            installer.Install(new Hashtable());
        }

        [Fact]
        public void InstallPreparesFoldersFilesAndRegistry()
        {
            Install("targ", target);

            Assert.True(Directory.Exists(Path.Combine(dataFolder, "Logs")));
            Assert.True(Directory.Exists(Path.Combine(dataFolder, "Driver1C", "Backup")));
            Assert.Equal("epf", File.ReadAllText(Path.Combine(target, "Default1C", "Sub", "setup.epf")));
            Assert.Equal("config", File.ReadAllText(Path.Combine(dataFolder, "ClientInstallerSimple", "MobileSMARTS.exe.config")));
            Assert.Equal("doc", File.ReadAllText(Path.Combine(dataFolder, "Driver1C", "Documents", "doc.xml")));
            Assert.Equal(Path.Combine(target, @"Control Panel\"), Registry.GetValue(DriverKey, "Path", null));
            byte[] count = Assert.IsType<byte[]>(Registry.GetValue(DriverKey, "ExchangesCount", null));
            Assert.Equal(16, count.Length);
            Assert.Equal(16, Assert.IsType<byte[]>(Registry.GetValue(DriverKey, "LastRunningDate", null)).Length);
        }

        [Fact]
        public void InstallCopiesProcessingsOfAFolderWithoutSubfolders()
        {
            Directory.Delete(Path.Combine(target, "Обработки для 1С", "Sub"), true);
            File.WriteAllText(Path.Combine(target, "Обработки для 1С", "setup.epf"), "epf");

            Install("targ", target);

            Assert.Equal("epf", File.ReadAllText(Path.Combine(target, "Default1C", "setup.epf")));
        }

        [Fact]
        public void SecondInstallKeepsExchangesCountAndLastRunningDate()
        {
            Registry.SetValue(DriverKey, "ExchangesCount", new byte[] { 1, 2, 3 }, RegistryValueKind.Binary);
            Registry.SetValue(DriverKey, "LastRunningDate", new byte[] { 4, 5 }, RegistryValueKind.Binary);

            Install("targ", target);

            Assert.Equal(new byte[] { 1, 2, 3 }, Registry.GetValue(DriverKey, "ExchangesCount", null));
            Assert.Equal(new byte[] { 4, 5 }, Registry.GetValue(DriverKey, "LastRunningDate", null));
            Assert.Equal(Path.Combine(target, @"Control Panel\"), Registry.GetValue(DriverKey, "Path", null));
        }

        [Fact]
        public void InstallWithoutTargetOnlyPreparesFolders()
        {
            Install();

            Assert.True(Directory.Exists(Path.Combine(dataFolder, "Logs")));
            Assert.True(Directory.Exists(Path.Combine(dataFolder, "Driver1C", "Backup")));
            Assert.False(Directory.Exists(Path.Combine(target, "Default1C")));
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Alnotor Soft\Driver 1C"));
        }
    }
}
