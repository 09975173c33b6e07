using System;
using System.IO;
using System.Text;
using DrataBex.Contract;
using DrataBex.Host.Contract;

namespace DrataBex.Agent
{
    /// <summary>
    /// The pipe to one host app (its NetworkHost). A message is "Drameza" Z byte count Z and the UTF-8 body,
    /// whose fields are joined by X; the field that may hold anything comes last.
    /// </summary>
    public class NetworkService : INetworkService
    {
        private const string HEADER = Constants.MESSAGE_HEADER_COMMON + Constants.MESSAGE_SEPERATOR;
        private static readonly string[] FIELD = new string[] { Constants.MSG_CONTENTS_SEPERATOR };

        private readonly Stream mPipe;

        public string Url { get; set; }
        public string FunctionKey { get; set; }

        public NetworkService(Stream pipe)
        {
            mPipe = pipe;
        }

        public void NotifyStatus(int status, string functionKey, bool data)
        {
            Write("Status", Convert.ToString(status), functionKey, Convert.ToString(data));
        }

        public void TransmitData(string header, string data, string path)
        {
            Write("Data", header, path, data);
        }

        /// <summary>
        /// The next message as its command and the rest of the body, or null when the host is gone.
        /// </summary>
        public string[] Read()
        {
            StringBuilder head = new StringBuilder();
            int b;
            while ((b = mPipe.ReadByte()) != -1)
            {
                head.Append((char)b);
                string text = head.ToString();
                if (text.Length > HEADER.Length && text.EndsWith(Constants.MESSAGE_SEPERATOR))
                {
                    byte[] body = new byte[Convert.ToInt32(text.Substring(HEADER.Length, text.Length - HEADER.Length - Constants.MESSAGE_SEPERATOR.Length))];
                    for (int read = 0, n; read < body.Length; read += n)
                    {
                        if ((n = mPipe.Read(body, read, body.Length - read)) <= 0)
                            return null;
                    }
                    return Encoding.UTF8.GetString(body).Split(FIELD, 2, StringSplitOptions.None);
                }
            }
            return null;
        }

        public static string[] Fields(string rest, int count)
        {
            return rest.Split(FIELD, count, StringSplitOptions.None);
        }

        private void Write(params string[] fields)
        {
            byte[] body = Encoding.UTF8.GetBytes(string.Join(Constants.MSG_CONTENTS_SEPERATOR, fields));
            byte[] head = Encoding.ASCII.GetBytes(HEADER + body.Length + Constants.MESSAGE_SEPERATOR);
            lock (mPipe)
            {
                try
                {
                    mPipe.Write(head, 0, head.Length);
                    mPipe.Write(body, 0, body.Length);
                    mPipe.Flush();
                }
                catch (Exception ex)
                {
                    DrataBexEventLog.Fatal("NetworkService: " + Url + " " + ex.Message);
                }
            }
        }

        public void Close()
        {
            mPipe.Dispose();
        }
    }
}
