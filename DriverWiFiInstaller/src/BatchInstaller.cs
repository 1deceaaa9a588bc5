using System.Collections;
using System.Configuration.Install;
using System;
using System.IO;
using System.Data;
using System.ComponentModel;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Globalization;

namespace DriverWiFiInstaller
{
    /// <summary>
    /// This installer prepares data folders, files and registry settings of the driver.
    /// </summary>
    [RunInstaller(true)]
    public class BatchInstaller : Installer
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct SECURITY_ATTRIBUTES
        {
            public uint nLength;
            public IntPtr lpSecurityDescriptor;
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.Bool)]
            public bool bInheritHandle;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public uint dwProcessId;
            public uint dwThreadId;
        }

        private enum SECURITY_IMPERSONATION_LEVEL
        {
            SecurityAnonymous,
            SecurityIdentification,
            SecurityImpersonation,
            SecurityDelegation
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct STARTUPINFO
        {
            public uint cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public uint dwX;
            public uint dwY;
            public uint dwXSize;
            public uint dwYSize;
            public uint dwXCountChars;
            public uint dwYCountChars;
            public uint dwFillAttribute;
            public uint dwFlags;
            public ushort wShowWindow;
            public ushort cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        private enum TOKEN_TYPE
        {
            TokenPrimary = 1,
            TokenImpersonation
        }

        private const uint MAXIMUM_ALLOWED = 0x2000000;
        private const uint STARTF_USESHOWWINDOW = 0x00000001;
        private const ushort SW_SHOW = 5;
        private const uint CREATE_UNICODE_ENVIRONMENT = 0x00000400;

        // Gets the session id of the active console session.
        [DllImport("kernel32.dll", SetLastError = false)]
        private static extern uint WTSGetActiveConsoleSessionId();

        // Acquires the access token of the user logged on to the session.
        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr pToken);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr pHandle);

        [DllImport("userenv.dll", SetLastError = true)]
        private static extern bool CreateEnvironmentBlock(out IntPtr pEnvironment, IntPtr pToken, bool bInherit);

        [DllImport("userenv.dll", SetLastError = true)]
        private static extern bool DestroyEnvironmentBlock(IntPtr pEnvironment);

        [DllImport("advapi32.dll", CharSet=CharSet.Auto, SetLastError=true)]
        private static extern bool DuplicateTokenEx(IntPtr pExistingToken, uint dwDesiredAccess, ref SECURITY_ATTRIBUTES lpTokenAttributes, SECURITY_IMPERSONATION_LEVEL ImpersonationLevel, TOKEN_TYPE TokenType, out IntPtr pNewToken);

        [DllImport("advapi32.dll", CharSet=CharSet.Auto, SetLastError=true)]
        private static extern bool CreateProcessAsUser(IntPtr pToken, string lpApplicationName, string lpCommandLine, ref SECURITY_ATTRIBUTES lpProcessAttributes, ref SECURITY_ATTRIBUTES lpThreadAttributes, bool bInheritHandles, uint dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

        // Required code, Visual Studio's installer support requires InitializeComponent
        // to be called in the constructor of installer components.
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        public BatchInstaller()
        {
            // Required for Visual Studio's installer support
            InitializeComponent();
        }

        /// <summary>
        /// We override Install in order to prepare folders, files and registry settings.
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            try
            {
                GenerateBaseDataPath();
                GetLogsFolder();
                GetBackupFolder();

                //распаковка обработки 1С и конфигурации, запись регистрационных ключей
                CopyNecessaryFiles();
                WriteRegistry();
                OpenPage("http://www.driver-vendor.example/sw/1c-drivers/teamwork.htm");
            }
            catch
            { }
            if (Context.Parameters.ContainsKey("targ"))
            {
                //запуск распаковки компоненты 64-битного режима
                string targ = Context.Parameters["targ"];
                RegisterCom64x(targ);
                //запуск приветственного окна
                RunWelcome(targ);
            }
        }

        private void OpenPage(string url)
        {
            try
            {
                if (!url.StartsWith("http"))
                    url = "\"" + url + "\"";

                System.Diagnostics.ProcessStartInfo startUrl = new System.Diagnostics.ProcessStartInfo("explorer.exe", url);
                System.Diagnostics.Process.Start(startUrl);
            }
            catch
            { }
        }

        private void RegisterCom64x(string targ)
        {
            try
            {
                //определяем путь до установленного RegAsm - запускаем C:\Windows\Microsoft.NET\Framework64\v4.0.30319\RegAsm.exe
                string runtimeDir = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory();
                string regpath64 = "";
                if (runtimeDir.IndexOf("Framework64", StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    regpath64 = runtimeDir;
                }
                else
                {
                    int ind = runtimeDir.LastIndexOf(@"\Framework\", StringComparison.CurrentCultureIgnoreCase);
                    if (ind >= 0)
                        regpath64 = runtimeDir.Substring(0, ind) + @"\Framework64\" + runtimeDir.Substring(ind + 11);
                }
                string rppath = "";
                if (!string.IsNullOrEmpty(regpath64))
                {
                    rppath = Path.Combine(regpath64, "RegAsm.exe");
                    if (!File.Exists(rppath))
                        rppath = "";
                }
                if (string.IsNullOrEmpty(rppath))
                    return;

                string driver1cpath = Path.Combine(targ, "Control Panel");
                if (!Directory.Exists(driver1cpath))
                    return;

                string[] comlibs = new string[] { Path.Combine(driver1cpath, "Alnotor.MobileSMARTS.ComConnector.dll"), Path.Combine(driver1cpath, "Alnotor.Warehouse.TerminalConnector.dll") };
                foreach (string lib in comlibs)
                {
                    //регистрируем компоненту в 64-битном режиме
                    try
                    {
                        //для этого сначала отменяем регистрацию в 32-битном режиме
                        if (File.Exists(lib))
                        {
                            System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo(rppath, "\"" + lib + "\" /u");
                            start.CreateNoWindow = true;
                            start.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                            System.Diagnostics.Process proc = System.Diagnostics.Process.Start(start);
                            proc.WaitForExit();

                            //теперь регистрируем
                            start = new System.Diagnostics.ProcessStartInfo(rppath, "\"" + lib + "\" /codebase");
                            start.CreateNoWindow = true;
                            start.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                            proc = System.Diagnostics.Process.Start(start);
                            proc.WaitForExit();
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            { }
        }

        /// <summary> 
        /// Copy necessary files to their places in Windows File System.        
        /// </summary>
        public void CopyNecessaryFiles()
        {
            try
            {
                if (!Context.Parameters.ContainsKey("targ"))
                    return;

                string targ = Context.Parameters["targ"];

                if (targ == null || targ == "")
                    return;

                //Распаковка обработки 1С: добавлено для того, когда конфигурация установлена как основной продукт - конвертировать настройки через спец.обработку
                try
                {
                    DirectoryInfo handlers1cpath = new DirectoryInfo(Path.Combine(targ, "Обработки для 1С"));
                    if (handlers1cpath.Exists)
                    {
                        DirectoryInfo confpath = Directory.CreateDirectory(Path.Combine(targ, "Default1C"));
                        CopyFilesRecursively(handlers1cpath, confpath);
                    }
                }
                catch
                { }

                //копирование файлов клиентской установки
                CopyClientInstallerFiles(targ);

                //Копирование файлов поставки в драйвер 1С
                string confSourcePath = Path.Combine(targ, @"Batch\DefaultDocuments");
                string confDestPath = GetConfigFolder();
                if (Directory.Exists(confSourcePath))
                {
                    string[] confFiles = Directory.GetFiles(confSourcePath);
                    foreach (string confFile in confFiles)
                    {
                        string sName = Path.GetFileName(confFile);
                        string dName = Path.Combine(confDestPath, sName);

                        //копируем файл с заменой
                        File.Copy(confFile, dName, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.LogMessage("Ошибка распаковки конфигурации. " + ex.Message);
            }
        }

        /// <summary> 
        /// Recursively copy the contents of a directory into another directory.
        /// </summary>
        private static void CopyFilesRecursively(DirectoryInfo source, DirectoryInfo target)
        {
            foreach (DirectoryInfo dir in source.GetDirectories())
                CopyFilesRecursively(dir, target.CreateSubdirectory(dir.Name));
            foreach (FileInfo file in source.GetFiles())
                file.CopyTo(Path.Combine(target.FullName, file.Name), true);
        }

        /// <summary> 
        /// Write necessary registry parameters.
        /// </summary>
        public void WriteRegistry()
        {
            try
            {
                if (!Context.Parameters.ContainsKey("targ"))
                    return;
                string targ = Context.Parameters["targ"];

                if (targ == null || targ == "")
                    return;

                //Запись настроек в реестр -- устанавливаем в HKEY_LOCAL_MACHINE\SOFTWARE\Alnotor Soft\Driver 1C в параметр Path путь установки
                Microsoft.Win32.RegistryKey driver1CKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Alnotor Soft\Driver 1C", true);
                if (driver1CKey == null)
                {
                    driver1CKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Alnotor Soft\Driver 1C");
                }

                driver1CKey.SetValue("Path", Path.Combine(targ, @"Control Panel\"), Microsoft.Win32.RegistryValueKind.String);
                //запись информации о количестве обмена, если не задано
                //значение 0 будет полностью заменяться для включения полнофункциональности при первом запусе
                object reg = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Alnotor Soft\Driver 1C", "ExchangesCount", null);
                if (reg == null)
                    WriteEncryptedInfo(@"HKEY_LOCAL_MACHINE\SOFTWARE\Alnotor Soft\Driver 1C", "ExchangesCount", "0");
                //запись информации о последнем дне запуска драйвера, в случае если не задано
                //значение текущей даты будет полностью заменяться при первом запуске
                object reg1 = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Alnotor Soft\Driver 1C", "LastRunningDate", null);
                if (reg1 == null)
                    WriteEncryptedInfo(@"HKEY_LOCAL_MACHINE\SOFTWARE\Alnotor Soft\Driver 1C", "LastRunningDate", DateTime.Now.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture));
                driver1CKey.Close();
            }
            catch
            { }
        }

        //Key and vector constants
        private static readonly byte[] rndlKey = new byte[32];
        private static readonly byte[] rndlVector = new byte[16];

        //encryption functions
        private static byte[] encryptStringToBytes_AES(string plainText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("Key");

            // Declare the streams used
            // to encrypt to an in memory
            // array of bytes.
            MemoryStream msEncrypt = null;
            System.Security.Cryptography.CryptoStream csEncrypt = null;
            StreamWriter swEncrypt = null;

            // Declare the RijndaelManaged object
            // used to encrypt the data.
            System.Security.Cryptography.RijndaelManaged aesAlg = null;

            // Declare the bytes used to hold the
            // encrypted data.
            byte[] encrypted = null;

            try
            {
                // Create a RijndaelManaged object
                // with the specified key and IV.
                aesAlg = new System.Security.Cryptography.RijndaelManaged();
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create an encryptor to perform the stream transform.
                System.Security.Cryptography.ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                // Create the streams used for encryption.
                msEncrypt = new MemoryStream();
                csEncrypt = new System.Security.Cryptography.CryptoStream(msEncrypt, encryptor, System.Security.Cryptography.CryptoStreamMode.Write);
                swEncrypt = new StreamWriter(csEncrypt);

                //Write all data to the stream.
                swEncrypt.Write(plainText);
            }
            finally
            {
                // Clean things up.

                // Close the streams.
                if (swEncrypt != null)
                    swEncrypt.Close();
                if (csEncrypt != null)
                    csEncrypt.Close();
                if (msEncrypt != null)
                    msEncrypt.Close();

                // Clear the RijndaelManaged object.
                if (aesAlg != null)
                    aesAlg.Clear();
            }

            // Return the encrypted bytes from the memory stream.
            return msEncrypt.ToArray();
        }

        //encryption write data
        static void WriteEncryptedInfo(string regKeyName, string regValueName, string value)
        {
            System.Security.Cryptography.RijndaelManaged myRijndael = new System.Security.Cryptography.RijndaelManaged();

            byte[] valueEncodedBytes = encryptStringToBytes_AES(value, rndlKey, rndlVector);
            Microsoft.Win32.Registry.SetValue(regKeyName, regValueName, valueEncodedBytes, Microsoft.Win32.RegistryValueKind.Binary);
        }

        //Создание папки для сохранения настроек и логов
        private void GenerateBaseDataPath()
        {
            string basedatafolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Alnotor");
            if (!Directory.Exists(basedatafolder))
                Directory.CreateDirectory(basedatafolder);

            //предоставление доступа ко всем локальным папкам
            try
            {
                System.Security.AccessControl.DirectorySecurity dirSecurity = System.IO.Directory.GetAccessControl(basedatafolder);
                SecurityIdentifier everyoneAccount = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                dirSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(everyoneAccount, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.None, System.Security.AccessControl.AccessControlType.Allow));
                System.IO.Directory.SetAccessControl(basedatafolder, dirSecurity);
            }
            catch
            { }
        }

        //Получение и создание папки в которую будут записываться логи
        private string GetLogsFolder()
        {
            string commonpath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"Alnotor\Logs");
            try
            {
                if (!System.IO.Directory.Exists(commonpath))
                    System.IO.Directory.CreateDirectory(commonpath);
            }
            catch
            { }
            return commonpath;
        }

        //путь к папке приложения драйвера
        private string GetDriverAppDataFolder()
        {
            string commonpath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"Alnotor\Driver1C");
            try
            {
                if (!System.IO.Directory.Exists(commonpath))
                    System.IO.Directory.CreateDirectory(commonpath);
            }
            catch
            { }
            return commonpath;
        }

        //Папка для хранения сериализованных обменов
        //Получение и создание папки, используемой драйвером для скачивания обменов
        private string GetBackupFolder()
        {
            string commonpath = System.IO.Path.Combine(GetDriverAppDataFolder(), "Backup");
            try
            {
                if (!System.IO.Directory.Exists(commonpath))
                    System.IO.Directory.CreateDirectory(commonpath);
            }
            catch
            { }
            return commonpath;
        }

        //Получение папки в которой хранятся документы-донорные конфигурации
        private string GetConfigFolder()
        {
            string commonpath = System.IO.Path.Combine(GetDriverAppDataFolder(), @"Documents");
            try
            {
                if (!System.IO.Directory.Exists(commonpath))
                    System.IO.Directory.CreateDirectory(commonpath);
            }
            catch
            { }
            return commonpath;
        }

        //Папка для хранения настроек клиентской установки
        //Получение и создание папки, используемой драйвером для конфигурации клиентской установки
        private string GetClientInstallerPath()
        {
            string commonpath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"Alnotor\ClientInstallerSimple");
            try
            {
                if (!System.IO.Directory.Exists(commonpath))
                    System.IO.Directory.CreateDirectory(commonpath);
            }
            catch
            { }
            return commonpath;
        }

        //Копирование файлов клиентских установок
        private void CopyClientInstallerFiles(string driverFolder)
        {
            string confSourcePath = Path.Combine(driverFolder, @"Client Installer");
            string source = Path.Combine(confSourcePath, @"MobileSMARTS.exe.config");
            string dest = Path.Combine(GetClientInstallerPath(), @"MobileSMARTS.exe.config");
            //делаем всё без исключений, чтобы не вызвать сбоя установщика
            try
            {
                if (File.Exists(source))
                    File.Copy(source, dest, true);
            }
            catch
            { }
        }

        private void RunWelcome(string targ)
        {
            try
            {
                string welcomePath = Path.Combine(targ, "welcome.exe");
                if (File.Exists(welcomePath))
                {
                    //запускаем файл от имени вошедшего пользователя
                    CreateProcessAsLoggedInUser(welcomePath);
                }
            }
            catch
            { }
        }

        //дополнительный код для запуска от имени вошедшего пользователя
        private void CreateProcessAsLoggedInUser(string appPath)
        {
            //получение ID сессии
            uint dwSessionId = WTSGetActiveConsoleSessionId();
            if (dwSessionId == 0xFFFFFFFF)
            {
                throw new Exception("Нет вошедшего пользователя!!!");
            }

            //резервирование токена
            IntPtr hUserToken = IntPtr.Zero;
            if (!WTSQueryUserToken(dwSessionId, out hUserToken))
            {
                throw new Exception("Запрос токена завершился с ошибкой: " + Marshal.GetLastWin32Error());
            }

            //дублирование токена
            SECURITY_ATTRIBUTES tokenAttributes = new SECURITY_ATTRIBUTES();
            tokenAttributes.nLength = (uint)Marshal.SizeOf(tokenAttributes);
            IntPtr pPrimaryToken = new IntPtr();
            if (!DuplicateTokenEx(hUserToken, MAXIMUM_ALLOWED, ref tokenAttributes, SECURITY_IMPERSONATION_LEVEL.SecurityIdentification, TOKEN_TYPE.TokenPrimary, out pPrimaryToken))
            {
                int error = Marshal.GetLastWin32Error();
                CloseHandle(hUserToken);
                throw new Exception("Создание основного токена завершилось с ошибкой: " + error);
            }
            CloseHandle(hUserToken);

            //создание окружения пользователя
            IntPtr pEnvironment = new IntPtr();
            if (!CreateEnvironmentBlock(out pEnvironment, pPrimaryToken, false))
            { }

            //создание процесса
            SECURITY_ATTRIBUTES processAttributes = new SECURITY_ATTRIBUTES();
            processAttributes.nLength = (uint)Marshal.SizeOf(processAttributes);
            SECURITY_ATTRIBUTES threadAttributes = new SECURITY_ATTRIBUTES();
            threadAttributes.nLength = (uint)Marshal.SizeOf(threadAttributes);
            STARTUPINFO startUpInfo = new STARTUPINFO();
            startUpInfo.cb = (uint)Marshal.SizeOf(startUpInfo);
            startUpInfo.lpDesktop = @"winsta0\default";
            startUpInfo.dwFlags = STARTF_USESHOWWINDOW;
            startUpInfo.wShowWindow = SW_SHOW;
            PROCESS_INFORMATION procInfo;
            if (!CreateProcessAsUser(pPrimaryToken, appPath, "\"" + appPath + "\"", ref processAttributes, ref threadAttributes, false, CREATE_UNICODE_ENVIRONMENT, pEnvironment, null, ref startUpInfo, out procInfo))
            {
                int result = Marshal.GetLastWin32Error();
                if (pEnvironment != IntPtr.Zero)
                    DestroyEnvironmentBlock(pEnvironment);
                CloseHandle(pPrimaryToken);
                throw new Exception("Создание процесса завершилось с ошибкой: " + result);
            }
            CloseHandle(procInfo.hProcess);
            CloseHandle(procInfo.hThread);

            //сброс окружения пользователя
            if (pEnvironment != IntPtr.Zero)
            {
                if (!DestroyEnvironmentBlock(pEnvironment))
                { }
            }

            //закрытие токена
            CloseHandle(pPrimaryToken);
        }

        #region Установщики

        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            base.OnBeforeUninstall(savedState);
            try
            {
                if (!Context.Parameters.ContainsKey("targ"))
                    return;
                string targ = Context.Parameters["targ"];
                if (targ == null || targ == "")
                {
                    //если целевая папка не задана, то читаем её из реестра
                    try
                    {
                        Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Alnotor Soft\Driver 1C WiFi Prof\", false);
                        if (regKey != null)
                            targ = regKey.GetValue("Install Path", "") as string;
                        regKey.Close();
                    }
                    catch
                    { }
                }
                if (string.IsNullOrEmpty(targ))
                    return;
                //отмена регистрации библиотеки COM подключения
                string driver1cpath = Path.Combine(targ, "Control Panel");
                if (!Directory.Exists(driver1cpath))
                    return;
                //отмена регистрации компоненты в 64 битном режиме
                //определяем путь до установленного RegAsm - запускаем C:\Windows\Microsoft.NET\Framework64\v4.0.30319\RegAsm.exe
                string runtimeDir = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory();
                string regpath64 = "";
                if (runtimeDir.IndexOf("Framework64", StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    regpath64 = runtimeDir;
                }
                else
                {
                    int ind = runtimeDir.LastIndexOf(@"\Framework\", StringComparison.CurrentCultureIgnoreCase);
                    if (ind >= 0)
                        regpath64 = runtimeDir.Substring(0, ind) + @"\Framework64\" + runtimeDir.Substring(ind + 11);
                }
                string rppath = "";
                if (!string.IsNullOrEmpty(regpath64))
                {
                    rppath = Path.Combine(regpath64, "RegAsm.exe");
                    if (!File.Exists(rppath))
                        rppath = "";
                }
                if (string.IsNullOrEmpty(rppath))
                    return;
                string[] comlibs = new string[] { Path.Combine(driver1cpath, "Alnotor.MobileSMARTS.ComConnector.dll"), Path.Combine(driver1cpath, "Alnotor.Warehouse.TerminalConnector.dll") };
                foreach (string lib in comlibs)
                {
                    System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo(rppath, "\"" + lib + "\" /u");
                    start.CreateNoWindow = true;
                    start.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                    System.Diagnostics.Process proc = System.Diagnostics.Process.Start(start);
                    proc.WaitForExit();
                }
            }
            catch
            { }
        }

        #endregion
    }
}
