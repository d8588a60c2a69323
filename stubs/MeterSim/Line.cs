// Stand-in for the M-Bus meters: one serial line (a pty end) with the meters on it; EN 13757-2 slave side.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace MeterSim
{
    public class Line
    {
        public readonly string Name;
        public readonly string Path;
        private readonly List<Meter> _meters;
        private readonly object _lock;
        private FileStream _stream;
        public bool Log;

        public Line(string name, string path, List<Meter> meters, object sharedLock)
        {
            Name = name; Path = path; _meters = meters; _lock = sharedLock;
        }

        public void Run()
        {
            _stream = new FileStream(Path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            List<byte> buf = new List<byte>();
            byte[] chunk = new byte[512];
            while (true)
            {
                int n = _stream.Read(chunk, 0, chunk.Length);
                if (n <= 0) { Thread.Sleep(10); continue; }
                for (int i = 0; i < n; i++) buf.Add(chunk[i]);
                while (buf.Count > 0)
                {
                    int len = FrameLength(buf);
                    if (len < 0) { buf.RemoveAt(0); continue; }
                    if (len == 0 || buf.Count < len) break;
                    byte[] frame = buf.GetRange(0, len).ToArray();
                    buf.RemoveRange(0, len);
                    Handle(frame);
                }
            }
        }

        /// <summary>-1 not a frame start, 0 need more bytes, else the frame length.</summary>
        private static int FrameLength(List<byte> b)
        {
            if (b[0] == 0x10) return 5;
            if (b[0] == 0x68)
            {
                if (b.Count < 4) return 0;
                if (b[1] != b[2] || b[3] != 0x68) return -1;
                return b[1] + 6;
            }
            return -1;
        }

        private void Handle(byte[] f)
        {
            byte[] answer;
            int baud;
            lock (_lock)
            {
                answer = Dispatch(f, out baud);
            }
            if (Log) Console.Error.WriteLine(Name + " <- " + Hex.Of(f) + (answer == null ? "" : "  -> " + Hex.Of(answer)));
            if (answer != null) Send(answer, baud);
        }

        /// <summary>Sends as fast as the meter's baud rate allows (11 bits a byte, answer after 11 bit times).</summary>
        private void Send(byte[] answer, int baud)
        {
            double byteMs = 11000.0 / Math.Max(300, baud);
            Stopwatch sw = Stopwatch.StartNew();
            int sent = 0;
            while (sent < answer.Length)
            {
                int due = Math.Min(answer.Length, (int)(sw.ElapsedMilliseconds / byteMs));
                if (due > sent)
                {
                    _stream.Write(answer, sent, due - sent);
                    _stream.Flush();
                    sent = due;
                }
                else Thread.Sleep(2);
            }
        }

        /// <summary>Checks the frame, finds the addressed meters, collects their answers.</summary>
        public byte[] Dispatch(byte[] f, out int baud)
        {
            int c, a;
            baud = 2400;
            byte[] data = null;
            if (f[0] == 0x10)
            {
                if (f[4] != 0x16 || (byte)(f[1] + f[2]) != f[3]) return null;
                c = f[1]; a = f[2];
            }
            else
            {
                if (f[f.Length - 1] != 0x16) return null;
                byte cs = 0;
                for (int i = 4; i < f.Length - 2; i++) cs += f[i];
                if (cs != f[f.Length - 2] || f.Length < 9) return null;
                c = f[4]; a = f[5];
                data = DataRecord.Sub(f, 6, f.Length - 8);
            }
            List<byte[]> answers = new List<byte[]>();
            foreach (Meter m in _meters)
            {
                if (!m.Lines.Contains(Name)) continue;
                bool addressed = a == m.Primary && a <= 250 || a == 0xFD && m.Selected || a == 0xFE || a == 0xFF;
                bool select = data != null && data.Length > 0 && data[0] == 0x52 && (a >= 0xFD || a == m.Primary);
                byte[] ans = null;
                // Only the low four bits of C are looked at, so FCB and FCV never matter here. An
                // EN 13757-2 slave repeats its last answer when FCV is set and the FCB has not
                // toggled.
                if (select) ans = m.OnSelect(data);
                else if (!addressed) continue;
                else if ((c & 0x0F) == 0x00 && data == null) ans = m.OnSndNke(a);
                else if ((c & 0x0F) == 0x0B && data == null) ans = m.OnReqUd2();
                else if ((c & 0x0F) == 0x03 && data != null && data.Length > 0) ans = m.UserData(data);
                if (ans != null) { answers.Add(ans); baud = m.Baud; }
            }
            if (a == 0xFF || answers.Count == 0) return null;
            return Collide(answers);
        }

        /// <summary>Several meters answering at once: the line carries the AND of their bytes (idle = FF).</summary>
        private static byte[] Collide(List<byte[]> answers)
        {
            int len = 0;
            foreach (byte[] x in answers) len = Math.Max(len, x.Length);
            byte[] r = new byte[len];
            for (int i = 0; i < len; i++)
            {
                int v = 0xFF;
                foreach (byte[] x in answers) v &= i < x.Length ? x[i] : 0xFF;
                r[i] = (byte)v;
            }
            return r;
        }
    }
}
