// Stand-in for InstallUtil / the MSI host, which are not available here: Mono's installutil.exe gives
// the installer no parameters and Mono's Installer.Uninstall does not raise OnBeforeUninstall.
// Usage: mono InstallUtil.exe [/u] /key=value ... <assembly.dll>
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;

namespace InstallUtil
{
    class Program
    {
        static int Main(string[] args)
        {
            bool uninstall = false;
            string assemblyPath = null;
            InstallContext context = new InstallContext();
            foreach (string arg in args)
            {
                if (arg == "/u" || arg == "/uninstall")
                    uninstall = true;
                else if (arg.StartsWith("/") && arg.Contains("="))
                {
                    // The value is kept as written, as .NET's host does.
                    int eq = arg.IndexOf('=');
                    context.Parameters[arg.Substring(1, eq - 1)] = arg.Substring(eq + 1);
                }
                else
                    assemblyPath = arg;
            }
            if (assemblyPath == null)
            {
                Console.Error.WriteLine("Usage: InstallUtil.exe [/u] /targ=<folder> <assembly.dll>");
                return 1;
            }

            foreach (Type type in Assembly.LoadFrom(assemblyPath).GetTypes())
            {
                RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
                if (!typeof(Installer).IsAssignableFrom(type) || run == null || !run.RunInstaller)
                    continue;
                Installer installer = (Installer)Activator.CreateInstance(type);
                installer.Context = context;
                Hashtable state = new Hashtable();
                if (uninstall)
                {
                    typeof(Installer).GetMethod("OnBeforeUninstall", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(installer, new object[] { state });
                    installer.Uninstall(state);
                }
                else
                    installer.Install(state);
                Console.WriteLine((uninstall ? "Uninstalled: " : "Installed: ") + type.FullName);
            }
            return 0;
        }
    }
}
