// Stand-in for the access-control communication server (appSettings IPAddress:Port) and the
// parking server (Park_IPAddress:Park_Port): accepts the web services' TCP connections, reads the
// command blocks they write and appends one line per block to a log file. It sends no replies.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace CommServer
{
    /// <summary>
    /// The command block as the web services marshal it (TCommBlock and TParkCommBlock share this layout).
    /// </summary>
    public struct CommBlock
    {
        public ulong MainCommand;
        public ulong SubCommand;
        public uint Parameter1;
        public uint Parameter2;
        public uint Parameter3;
        public uint Parameter4;
        public uint Parameter5;
        public uint Parameter6;
        public uint Parameter7;
        public uint Parameter8;
        public byte Senderlength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public byte[] Sender;
        public byte Receiverlength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public byte[] Receiver;
        public byte Messageslength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 101)]
        public byte[] Messages;
    }

    public static class Program
    {
        static readonly object logLock = new object();
        static StreamWriter log;

        /// <summary>
        /// CommServer.exe &lt;Web.config&gt; &lt;log file&gt;; runs until killed.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: CommServer.exe <Web.config> <log file>");
                return 2;
            }
            XmlDocument config = new XmlDocument();
            config.Load(args[0]);
            log = new StreamWriter(new FileStream(args[1], FileMode.Append, FileAccess.Write, FileShare.ReadWrite), new UTF8Encoding(false));
            log.AutoFlush = true;
            Thread comm = Listen("comm", Setting(config, "IPAddress"), Setting(config, "Port"));
            Thread park = Listen("park", Setting(config, "Park_IPAddress"), Setting(config, "Park_Port"));
            comm.Join();
            park.Join();
            return 0;
        }

        static string Setting(XmlDocument config, string key)
        {
            XmlElement node = (XmlElement)config.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']");
            return node.GetAttribute("value").Trim();
        }

        static Thread Listen(string name, string address, string port)
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(address), int.Parse(port));
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            Console.WriteLine(name + " listening on " + address + ":" + port);
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(name, client)) { IsBackground = true }.Start();
                }
            });
            t.Start();
            return t;
        }

        static void Serve(string name, TcpClient client)
        {
            int size = Marshal.SizeOf(typeof(CommBlock));
            byte[] frame = new byte[size];
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    while (true)
                    {
                        int got = 0;
                        while (got < size)
                        {
                            int n = stream.Read(frame, got, size - got);
                            if (n <= 0)
                            {
                                if (got > 0)
                                    Write(name + " partial frame of " + got + " bytes");
                                return;
                            }
                            got += n;
                        }
                        Write(Describe(name, frame));
                    }
                }
            }
            catch (Exception ex)
            {
                Write(name + " connection error: " + ex.Message);
            }
        }

        static string Describe(string name, byte[] frame)
        {
            IntPtr ptr = Marshal.AllocHGlobal(frame.Length);
            Marshal.Copy(frame, 0, ptr, frame.Length);
            CommBlock b = (CommBlock)Marshal.PtrToStructure(ptr, typeof(CommBlock));
            Marshal.FreeHGlobal(ptr);
            return string.Format("{0} main=0x{1:X16} sub=0x{2:X16} params={3},{4},{5},{6},{7},{8},{9},{10} sender={11} receiver={12} message={13}",
                name, b.MainCommand, b.SubCommand, b.Parameter1, b.Parameter2, b.Parameter3, b.Parameter4,
                b.Parameter5, b.Parameter6, b.Parameter7, b.Parameter8, Text(b.Sender), Text(b.Receiver), Text(b.Messages));
        }

        /// <summary>
        /// ASCII text without trailing NULs; inner runs of NULs (padding between fields) become '|'.
        /// </summary>
        static string Text(byte[] bytes)
        {
            return Regex.Replace(Encoding.ASCII.GetString(bytes).TrimEnd('\0'), "\0+", "|");
        }

        static void Write(string line)
        {
            lock (logLock)
            {
                log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line);
            }
        }
    }
}
