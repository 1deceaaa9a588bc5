// Stand-in for the maker's Alnotor.Log: appends to a log file in CommonApplicationData\Alnotor\Logs,
// the folder the installer makes.
using System;
using System.IO;

namespace Alnotor
{
    public static class Log
    {
        public static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Alnotor", "Logs", "Alnotor.log"); }
        }

        public static void Write(string message)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.AppendAllText(FilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }

        public static void Write(Exception exception)
        {
            Write(exception.ToString());
        }

        public static void Write(string message, Exception exception)
        {
            Write(message + " " + exception);
        }
    }
}
