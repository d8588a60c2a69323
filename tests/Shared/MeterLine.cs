// Test helper: starts the meter stand-in (stubs/MeterSim) behind two socat pty pairs (COM and IrDA line).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace TestShared
{
    /// <summary>
    /// A COM line and an IrDA line with the meters of a data file on them, for one test (IDisposable).
    /// The data file is copied into a temp dir first, so writes of one test never reach another.
    /// Sets MBUSRACLIB_COM&lt;ComPort&gt; (MBusRacLib opens ComPort there) and IRDASEARCH_PORT for this process.
    /// Needs LD_PRELOAD=stubs/ptyshim/bin/libptyshim.so in the test process (test.sh sets it).
    /// </summary>
    public sealed class MeterLine : IDisposable
    {
        public static readonly string RepoRoot = FindRoot();
        public readonly int ComPort;
        public readonly string Dir;
        /// <summary>The copy of the data file the meters come from.</summary>
        public readonly string DataFile;
        public readonly string ComPath, IrDAPath;
        private readonly Process[] _processes = new Process[3];
        private readonly StringBuilder _log = new StringBuilder();

        /// <param name="dataFile">Data file (default stubs/MeterSim/meters.xml); null for the default.</param>
        /// <param name="comPort">COM number the program is to use.</param>
        public MeterLine(string dataFile = null, int comPort = 1)
        {
            ComPort = comPort;
            Dir = Path.Combine(Path.GetTempPath(), "meterline-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Dir);
            DataFile = Path.Combine(Dir, "meters.xml");
            File.Copy(dataFile ?? Path.Combine(RepoRoot, "stubs/MeterSim/meters.xml"), DataFile);
            ComPath = Path.Combine(Dir, "com");
            IrDAPath = Path.Combine(Dir, "irda");
            _processes[0] = Start("socat", "pty,raw,echo=0,link=" + ComPath + " pty,raw,echo=0,link=" + Dir + "/meters-com");
            _processes[1] = Start("socat", "pty,raw,echo=0,link=" + IrDAPath + " pty,raw,echo=0,link=" + Dir + "/meters-irda");
            for (int i = 0; i < 100 && !(File.Exists(Dir + "/meters-com") && File.Exists(Dir + "/meters-irda")); i++) Thread.Sleep(50);
            _processes[2] = Start("mono", "\"" + Path.Combine(RepoRoot, "stubs/MeterSim/bin/Debug/net48/MeterSim.exe") + "\" -v \"" + DataFile
                + "\" com=" + Dir + "/meters-com irda=" + Dir + "/meters-irda");
            for (int i = 0; i < 200 && !Log.Contains("MeterSim:"); i++) Thread.Sleep(50);
            if (!Log.Contains("MeterSim:")) { Dispose(); throw new Exception("MeterSim did not start: " + Log); }
            Environment.SetEnvironmentVariable("MBUSRACLIB_COM" + ComPort, ComPath);
            Environment.SetEnvironmentVariable("IRDASEARCH_PORT", IrDAPath);
        }

        /// <summary>MeterSim's log: every frame the meters received and what they answered.</summary>
        public string Log
        {
            get { lock (_log) return _log.ToString(); }
        }

        /// <summary>The frames the meters received on the COM line (hex), in order.</summary>
        public string[] Requests()
        {
            return Log.Split('\n').Where(l => l.StartsWith("com <- "))
                .Select(l => l.Substring(7).Split(' ')[0].Trim()).ToArray();
        }

        private Process Start(string file, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, args);
            psi.UseShellExecute = false;
            psi.RedirectStandardError = true;
            psi.RedirectStandardOutput = true;
            Process p = Process.Start(psi);
            p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (_log) _log.AppendLine(e.Data); };
            p.OutputDataReceived += (s, e) => { };
            p.BeginErrorReadLine();
            p.BeginOutputReadLine();
            return p;
        }

        public void Dispose()
        {
            for (int i = _processes.Length - 1; i >= 0; i--)
            {
                Process p = _processes[i];
                if (p == null) continue;
                try { if (!p.HasExited) { p.Kill(); p.WaitForExit(3000); } } catch (Exception) { }
                p.Dispose();
                _processes[i] = null;
            }
            Environment.SetEnvironmentVariable("MBUSRACLIB_COM" + ComPort, null);
            Environment.SetEnvironmentVariable("IRDASEARCH_PORT", null);
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }

        private static string FindRoot()
        {
            string d = Path.GetDirectoryName(typeof(MeterLine).Assembly.Location);
            while (d != null && !File.Exists(Path.Combine(d, "TALRILIA.proj"))) d = Path.GetDirectoryName(d);
            return d;
        }
    }
}
