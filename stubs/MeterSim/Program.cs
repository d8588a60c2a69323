// Stand-in for the M-Bus meters (devices): serves the meters of a data file on one or more serial lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;

namespace MeterSim
{
    public static class Program
    {
        /// <summary>
        /// MeterSim [-v] &lt;meters.xml&gt; &lt;path&gt; | &lt;line&gt;=&lt;path&gt; ...
        /// A bare path is the line "com". Each meter is on the lines its lines attribute names.
        /// </summary>
        public static int Main(string[] args)
        {
            bool log = false;
            string file = null;
            List<string[]> lines = new List<string[]>();
            foreach (string a in args)
            {
                if (a == "-v") log = true;
                else if (file == null) file = a;
                else if (a.Contains("=")) lines.Add(a.Split(new[] { '=' }, 2));
                else lines.Add(new[] { "com", a });
            }
            if (file == null || lines.Count == 0)
            {
                Console.Error.WriteLine("usage: MeterSim [-v] meters.xml [line=]device ...");
                return 2;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            List<Meter> meters = new List<Meter>();
            foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("meter")) meters.Add(Meter.Create(e));
            object sharedLock = new object();
            List<Thread> threads = new List<Thread>();
            foreach (string[] l in lines)
            {
                for (int i = 0; i < 100 && !File.Exists(l[1]); i++) Thread.Sleep(50);
                Line line = new Line(l[0], l[1], meters, sharedLock);
                line.Log = log;
                Thread t = new Thread(line.Run);
                t.IsBackground = false;
                t.Start();
                threads.Add(t);
            }
            Console.Error.WriteLine("MeterSim: " + meters.Count + " meters on " + lines.Count + " line(s)");
            foreach (Thread t in threads) t.Join();
            return 0;
        }
    }
}
