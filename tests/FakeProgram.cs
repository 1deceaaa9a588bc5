using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// An executable script put where the code looks for a program (1C, a document); it records its arguments.
    /// </summary>
    sealed class FakeProgram
    {
        readonly string record;

        public FakeProgram(string path)
        {
            Path = path;
            record = path + ".args";
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            File.WriteAllText(path, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"" + record + ".tmp\" && mv \"" + record + ".tmp\" \"" + record + "\"\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }

        public string Path { get; private set; }

        /// <summary>The arguments of the run, or null when it was not started within the wait.</summary>
        public string[] Arguments(int waitMilliseconds = 5000)
        {
            for (int waited = 0; !File.Exists(record) && waited < waitMilliseconds; waited += 50)
                Thread.Sleep(50);
            return File.Exists(record) ? File.ReadAllLines(record) : null;
        }
    }
}
