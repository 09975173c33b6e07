using System;
using System.IO;
using System.Text;
using DrataBex.Host.Contract;

namespace DrataBex.HostLib
{
    /// <summary>
    /// A message on the pipe between a host app and the agent (both build with this file): "Drameza" Z byte
    /// count Z and the UTF-8 body, whose fields are joined by X; the field that may hold anything comes last.
    /// </summary>
    static class PipeMessage
    {
        private const string HEADER = Constants.MESSAGE_HEADER_COMMON + Constants.MESSAGE_SEPERATOR;
        private static readonly string[] FIELD = new string[] { Constants.MSG_CONTENTS_SEPERATOR };

        /// <summary>
        /// The next message as its command and the rest of the body, or null when the other side is gone.
        /// </summary>
        public static string[] Read(Stream pipe)
        {
            StringBuilder head = new StringBuilder();
            int b;
            while ((b = pipe.ReadByte()) != -1)
            {
                head.Append((char)b);
                string text = head.ToString();
                if (text.Length > HEADER.Length && text.EndsWith(Constants.MESSAGE_SEPERATOR))
                {
                    byte[] body = new byte[Convert.ToInt32(text.Substring(HEADER.Length, text.Length - HEADER.Length - Constants.MESSAGE_SEPERATOR.Length))];
                    for (int read = 0, n; read < body.Length; read += n)
                    {
                        if ((n = pipe.Read(body, read, body.Length - read)) <= 0)
                            return null;
                    }
                    return Fields(Encoding.UTF8.GetString(body), 2);
                }
            }
            return null;
        }

        public static string[] Fields(string rest, int count)
        {
            return rest.Split(FIELD, count, StringSplitOptions.None);
        }

        public static void Write(Stream pipe, string[] fields)
        {
            byte[] body = Encoding.UTF8.GetBytes(string.Join(Constants.MSG_CONTENTS_SEPERATOR, fields));
            byte[] head = Encoding.ASCII.GetBytes(HEADER + body.Length + Constants.MESSAGE_SEPERATOR);
            lock (pipe)
            {
                pipe.Write(head, 0, head.Length);
                pipe.Write(body, 0, body.Length);
                pipe.Flush();
            }
        }
    }
}
