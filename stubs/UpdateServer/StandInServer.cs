// Stand-in for the update server EvriLor's ProtocolTCP talks to: a small TCP server on loopback that answers
// from the files in its data folder:
//   products.txt  Product=Project;Delta;Key;CdnPath[;DelaySeconds]   (the newest version of each product)
//   notices.txt   Name=Url;FileName;TimeOut                          (FrontNotice, SelectNotice, EndNotice)
//   files/        the CDN: files/<CdnPath>/<Product>.cab, files/<CdnPath>/<Component>.cab ...
//   reports.txt   status reports are appended here
// A file under a product's CdnPath is given only to a request carrying that product's key.
// Names are matched regardless of case, as on the Windows server (and Mono's registry hands product keys back in lower case).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UpdateServer
{
    public class StandInServer : IDisposable
    {
        private readonly string m_data;
        private TcpListener m_listener;
        private Thread m_thread;

        public StandInServer(string dataFolder)
        {
            m_data = dataFolder;
        }

        public int Port { get; private set; }

        public int Start(int port)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            m_thread = new Thread(Serve) { IsBackground = true };
            m_thread.Start();
            return Port;
        }

        public void Dispose()
        {
            if (m_listener != null)
                m_listener.Stop();
            if (m_thread != null)
                m_thread.Join(5000);
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;   // stopped
                }
                using (client)
                {
                    try
                    {
                        client.ReceiveTimeout = 10000;
                        Answer(client.GetStream());
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        private void Answer(NetworkStream stream)
        {
            string line = ReadLine(stream);
            if (line == null)
                return;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? string.Empty : line.Substring(space + 1);

            switch (command)
            {
                case "HELLO":
                    Send(stream, "OK");
                    break;
                case "VERSION":
                    {
                        string[] product = Lookup("products.txt", argument);
                        if (product == null)
                            Send(stream, "NONE");
                        else
                            Send(stream, "OK " + product[0] + ";" + product[1] + ";" + product[2] + ";" + product[3] + ";" + (product.Length > 4 ? product[4] : "0"));
                        break;
                    }
                case "CDN":
                    {
                        string[] notice = Lookup("notices.txt", argument);
                        Send(stream, notice == null ? "NONE" : "OK " + string.Join(";", notice));
                        break;
                    }
                case "SIZE":
                    {
                        string file = FilePath(argument);
                        Send(stream, file != null && File.Exists(file) ? "OK " + new FileInfo(file).Length : "NOFILE");
                        break;
                    }
                case "GET":
                    {
                        string[] parts = argument.Split('\t');
                        string file = FilePath(parts[0]);
                        string key = KeyOf(parts[0]);
                        if (key != null && (parts.Length < 2 || parts[1] != key))
                        {
                            Send(stream, "KEY");
                        }
                        else if (file == null || !File.Exists(file))
                        {
                            Send(stream, "NOFILE");
                        }
                        else
                        {
                            byte[] data = File.ReadAllBytes(file);
                            Send(stream, "OK " + data.Length);
                            stream.Write(data, 0, data.Length);
                        }
                        break;
                    }
                case "REPORT":
                    lock (this)
                    {
                        File.AppendAllText(Path.Combine(m_data, "reports.txt"), argument + "\n", Encoding.UTF8);
                    }
                    Send(stream, "OK");
                    break;
                default:
                    Send(stream, "ERR");
                    break;
            }
        }

        // the fields of "name=a;b;c" in one of the data files
        private string[] Lookup(string fileName, string name)
        {
            string file = Path.Combine(m_data, fileName);
            if (!File.Exists(file))
                return null;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), name, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(eq + 1).Trim().Split(';');
            }
            return null;
        }

        // the key of the product whose CdnPath holds this file (null: an open file)
        private string KeyOf(string remote)
        {
            string file = Path.Combine(m_data, "products.txt");
            if (!File.Exists(file))
                return null;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] fields = line.Substring(line.IndexOf('=') + 1).Split(';');
                if (fields.Length >= 4 && fields[3].Length > 0 && remote.StartsWith(fields[3].Trim('/') + "/", StringComparison.OrdinalIgnoreCase))
                    return fields[2];
            }
            return null;
        }

        private string FilePath(string remote)
        {
            if (remote.Contains(".."))
                return null;
            string path = Path.Combine(m_data, "files");
            foreach (string name in remote.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string next = Path.Combine(path, name);
                if (Directory.Exists(path) && !File.Exists(next) && !Directory.Exists(next))
                {
                    foreach (string entry in Directory.GetFileSystemEntries(path))
                    {
                        if (string.Equals(Path.GetFileName(entry), name, StringComparison.OrdinalIgnoreCase))
                            next = entry;
                    }
                }
                path = next;
            }
            return path;
        }

        private static void Send(Stream stream, string line)
        {
            byte[] data = Encoding.UTF8.GetBytes(line + "\n");
            stream.Write(data, 0, data.Length);
        }

        private static string ReadLine(Stream stream)
        {
            List<byte> bytes = new List<byte>();
            for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
            {
                if (b < 0)
                    return null;
                bytes.Add((byte)b);
            }
            return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
        }
    }
}
