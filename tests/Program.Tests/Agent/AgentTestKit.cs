using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DrataBex.Agent;
using DrataBex.Host.Contract;
using Xunit;

namespace Program.Tests.Agent
{
    /// <summary>
    /// The phone: a TCP client on loopback port 7779 speaking the agent's packet format.
    /// </summary>
    sealed class Phone : IDisposable
    {
        public const string Z = Constants.MESSAGE_SEPERATOR;
        public const string X = Constants.MSG_CONTENTS_SEPERATOR;

        public readonly TcpClient Client = new TcpClient();
        NetworkStream mStream;

        public Phone()
        {
            DateTime until = DateTime.Now.AddSeconds(10);
            while (true)
            {
                try { Client.Connect("127.0.0.1", Constants.DEFAULT_TCP_PORT); break; }
                catch (SocketException) when (DateTime.Now < until) { Thread.Sleep(100); }
            }
            mStream = Client.GetStream();
            mStream.ReadTimeout = 5000;
        }

        /// <summary>"Drameza" Z header length Z fk Z doc Z type Z payload size Z name Z, then the payload.</summary>
        public static byte[] Packet(string fk, string doc, int type, byte[] payload, string name = "")
        {
            payload = payload ?? new byte[0];
            Func<int, string> header = n => "Drameza" + Z + n + Z + fk + Z + doc + Z + type + Z + payload.Length + Z + name + Z;
            int len = Encoding.UTF8.GetByteCount(header(0));
            while (Encoding.UTF8.GetByteCount(header(len)) != len)
                len = Encoding.UTF8.GetByteCount(header(len));
            return Encoding.UTF8.GetBytes(header(len)).Concat(payload).ToArray();
        }

        public void Send(string fk, string doc, int type, byte[] payload = null, string name = "")
        {
            byte[] packet = Packet(fk, doc, type, payload, name);
            mStream.Write(packet, 0, packet.Length);
        }

        public void SendRaw(byte[] bytes)
        {
            mStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>The agent's reply as { fk, app, content }.</summary>
        public string[] Receive()
        {
            var head = new StringBuilder();
            while (head.ToString().Split(new[] { Z }, StringSplitOptions.None).Length < 5)
            {
                int b = mStream.ReadByte();
                Assert.NotEqual(-1, b);
                head.Append((char)b);
            }
            string[] fields = head.ToString().Split(new[] { Z }, StringSplitOptions.None);
            Assert.Equal("Drameza", fields[0]);
            byte[] content = new byte[int.Parse(fields[1])];
            for (int read = 0; read < content.Length;)
                read += mStream.Read(content, read, content.Length - read);
            return new[] { fields[2], fields[3], Encoding.UTF8.GetString(content) };
        }

        public void Dispose()
        {
            Client.Close();
        }
    }

    /// <summary>
    /// A host app: loads DrataBex.HostLib through LoadDll and records what its handlers are given.
    /// </summary>
    sealed class Host : IDisposable
    {
        public static readonly string Url = Constants.getHostURL("SmartInput", Environment.UserName);
        static readonly string Folder = MakeFolder();

        public readonly IHostService Service;
        readonly BlockingCollection<object[]> mStatuses = new BlockingCollection<object[]>();
        readonly BlockingCollection<object[]> mMessages = new BlockingCollection<object[]>();

        /// <summary>A folder with the host library and no agent beside it: the test's MainFrame is the agent.</summary>
        static string MakeFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "AgentTests-" + System.Diagnostics.Process.GetCurrentProcess().Id) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DrataBex.HostLib.dll"), folder + "DrataBex.HostLib.dll", true);
            return folder;
        }

        public Host()
        {
            LoadDll loader = new LoadDll();
            Assert.True(loader.initialize(Folder));
            Service = (IHostService)loader.getInstance();
        }

        public void Start(string url = null, string arguments = "-F HFK_SI -B")
        {
            Service.StartService(url ?? Url, arguments,
                (sender, header, data, path) => mMessages.Add(new object[] { header, data, path, Take(path) }),
                (sender, status, fk, data) => mStatuses.Add(new object[] { status, fk, data }));
        }

        /// <summary>The .bin's bytes, taking the file away as SmartInput does.</summary>
        static byte[] Take(string path)
        {
            if (!File.Exists(path))
                return null;
            byte[] bytes = File.ReadAllBytes(path);
            File.Delete(path);
            return bytes;
        }

        /// <summary>The next status as { status, fk, data }.</summary>
        public object[] NextStatus()
        {
            object[] status;
            Assert.True(mStatuses.TryTake(out status, 5000), "no status came");
            return status;
        }

        /// <summary>The next message as { header, data, path, the .bin's bytes when it came }.</summary>
        public object[] NextMessage()
        {
            object[] message;
            Assert.True(mMessages.TryTake(out message, 5000), "no message came");
            return message;
        }

        public void AssertNothingMore()
        {
            object[] any;
            Assert.False(mMessages.TryTake(out any, 500), "unexpected message " + (any == null ? "" : (string)any[0]));
        }

        public void Dispose()
        {
            Service.StopService();
        }
    }

    /// <summary>The agent's main frame as the program starts it, and its tray menu.</summary>
    sealed class Agent : IDisposable
    {
        public readonly MainFrame Frame = new MainFrame(new ResourceManager("en-US"));

        public ToolStripMenuItem MenuItem(string text)
        {
            var icon = (NotifyIcon)typeof(MainFrame).GetField("mNotifyIcon", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Frame);
            return icon.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
        }

        public void Dispose()
        {
            Frame.Dispose();
        }
    }
}
