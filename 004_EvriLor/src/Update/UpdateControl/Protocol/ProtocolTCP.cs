/*
 * Talks to the TCP update server with the one-line protocol described below. Initialize reads the
 * host and port from the update key's Server value. Every public call goes through Request, which
 * opens a fresh connection, sends one line, maps the reply keyword to an UpdateServerResult and,
 * for GET, streams the following bytes to a file. Until Initialize succeeds m_host stays null, and
 * every request returns Error_Unknown_Update_Server. Path-based calls use the CDN path,
 * subdirectory and key set on the base class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Microsoft.Win32;
using EvriLor.Update.UpdateControl.Util;

namespace EvriLor.Update.UpdateControl.Protocol
{
    // TCP 업데이트 서버. 주소는 업데이트 키의 Server 값 ("호스트:포트").
    // 요청 하나에 연결 하나: UTF-8 한 줄을 보내고 "OK 값" / "NONE" / "NOFILE" / "KEY" / "ERR" 한 줄을 받는다.
    //   HELLO                        -> OK
    //   VERSION <제품>               -> OK <Project>;<Delta>;<키>;<CDN 경로>;<지연 초>   (모르는 제품은 NONE)
    //   CDN <이름>                   -> OK <주소>;<파일 이름>;<시간 제한>
    //   SIZE <경로>                  -> OK <크기>
    //   GET <경로>\t<키>             -> OK <크기> 다음에 파일 바이트 (키가 제품의 것과 다르면 KEY)
    //   REPORT <값>\t<값>...         -> OK
    public class ProtocolTCP : ProtocolBase
    {
        /// <summary>
        /// Milliseconds, used both for the connect wait and for the socket send and receive
        /// timeouts, so each stalled step fails after about 30 seconds.
        /// </summary>
        private static readonly int TIMEOUT = 30000;
        private string m_host = null;
        private int m_port = 0;

        public override UpdateServerResult Initialize()
        {
            string server = GetRegServerPath();
            int colon = server.LastIndexOf(':');
            // The value is split on the last colon, and everything before it is the host. A
            // missing colon (-1) or a leading one (0) is rejected, as is a non-numeric port, so
            // "srv:abc" fails because "abc" won't parse.
            if (colon <= 0 || !int.TryParse(server.Substring(colon + 1), out m_port))
                return UpdateServerResult.Error_Unknown_Update_Server;
            m_host = server.Substring(0, colon);
            return UpdateServerResult.OK;
        }

        public override string GetRegServerPath()
        {
            RegistryKey key = null;
            RegistryConfig.OpenUpdateHKLM(ref key);
            // Returns empty when the update key or its Server value is missing, which makes
            // Initialize fail with Error_Unknown_Update_Server.
            if (key == null)
                return string.Empty;
            object value = key.GetValue("Server");
            key.Close();
            return value == null ? string.Empty : value.ToString();
        }

        public override UpdateServerResult ConnectProtocol()
        {
            string answer;
            // HELLO only checks that the server answers OK; the answer text is discarded.
            return Request("HELLO", out answer, null);
        }

        public override UpdateServerResult GetServerProductUrl_Key_Version(string serverPath, string product, ref string project, ref string delta, ref string key, ref string cdnPath, ref int delayTime)
        {
            string answer;
            UpdateServerResult result = Request("VERSION " + product, out answer, null);
            if (result != UpdateServerResult.OK)
                return result;
            string[] fields = answer.Split(';');
            // A reply such as "P;D;K;cdn;5" splits into five fields. Fewer than five fields, or a
            // non-integer fifth field, is a malformed packet, and project, delta, key and cdnPath
            // are then left untouched.
            if (fields.Length < 5 || !int.TryParse(fields[4], out delayTime))
                return UpdateServerResult.Error_Recevie_Packet;
            project = fields[0];
            delta = fields[1];
            key = fields[2];
            cdnPath = fields[3];
            // A positive delay, like the 5 above, returns OK_Delay instead of OK.
            return delayTime > 0 ? UpdateServerResult.OK_Delay : UpdateServerResult.OK;
        }

        public override UpdateServerResult GetCDN(string name, ref string url, ref string fileName, ref int timeOut)
        {
            string answer;
            UpdateServerResult result = Request("CDN " + name, out answer, null);
            if (result != UpdateServerResult.OK)
                return result;
            string[] fields = answer.Split(';');
            if (fields.Length < 3)
                return UpdateServerResult.Error_Recevie_Packet;
            url = fields[0];
            fileName = fields[1];
            // The parse result is ignored, so a non-numeric time limit leaves timeOut at 0 and the
            // call still returns OK.
            int.TryParse(fields[2], out timeOut);
            return UpdateServerResult.OK;
        }

        public override bool IsExist(string fileName, out long fileSize)
        {
            string answer;
            fileSize = 0;
            // Returns false on any request failure or on a non-numeric answer, and fileSize is
            // then 0.
            return Request("SIZE " + GetRemotePath(fileName), out answer, null) == UpdateServerResult.OK && long.TryParse(answer, out fileSize);
        }

        public override UpdateServerResult DownloadFile(string fileName, string localPath)
        {
            string answer;
            // Backslashes become forward slashes before the folder is taken. The folder is created
            // so the FileStream opened in Request can create the file.
            string folder = System.IO.Path.GetDirectoryName(localPath.Replace('\\', '/'));
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            // The product key follows a tab. A KEY reply for a mismatched key reaches the caller
            // as Error_Packet.
            return Request("GET " + GetRemotePath(fileName) + "\t" + m_key, out answer, localPath);
        }

        public override UpdateServerResult ReportUpdateStatus(string user, string installVersion, string updateVersion, bool success, int step)
        {
            string answer;
            // Produces "REPORT user<tab>install<tab>update<tab>True<tab>2"; bool.ToString gives
            // True or False.
            return Request(string.Join("\t", new string[] { "REPORT " + user, installVersion, updateVersion, success.ToString(), step.ToString() }), out answer, null);
        }

        // 요청 한 줄을 보내고 답 한 줄을 받는다. saveTo 가 있으면 답 뒤의 파일을 거기에 쓴다.
        private UpdateServerResult Request(string request, out string answer, string saveTo)
        {
            // answer starts empty, so callers see an empty string on every failure path.
            answer = string.Empty;
            if (m_host == null)
                return UpdateServerResult.Error_Unknown_Update_Server;

            TcpClient client = new TcpClient();
            try
            {
                try
                {
                    // A connect that doesn't finish within TIMEOUT, or that throws (Wait wraps the
                    // failure in an AggregateException), counts as an unknown server.
                    if (!client.ConnectAsync(m_host, m_port).Wait(TIMEOUT))
                        return UpdateServerResult.Error_Unknown_Update_Server;
                }
                catch (Exception)
                {
                    return UpdateServerResult.Error_Unknown_Update_Server;
                }
                client.ReceiveTimeout = TIMEOUT;
                client.SendTimeout = TIMEOUT;

                NetworkStream stream = client.GetStream();
                // The newline ends the request line, the same framing ReadLine expects for the
                // reply.
                byte[] data = Encoding.UTF8.GetBytes(request + "\n");
                stream.Write(data, 0, data.Length);

                string line = ReadLine(stream);
                if (line == null)
                    return UpdateServerResult.Error_Recevie_Packet;
                // NONE (unknown product) and KEY (wrong key) share Error_Packet, and NOFILE has
                // its own code. Any other line that isn't "OK" or doesn't start with "OK " is a
                // processing error.
                if (line == "NONE" || line == "KEY")
                    return UpdateServerResult.Error_Packet;
                if (line == "NOFILE")
                    return UpdateServerResult.Error_No_Cabinet_File;
                if (line != "OK" && !line.StartsWith("OK "))
                    return UpdateServerResult.Error_Process_Packet00;
                // Strips "OK ", so "OK 1024" yields "1024" and a bare "OK" yields an empty string.
                answer = line.Length > 3 ? line.Substring(3) : string.Empty;

                if (saveTo != null)
                {
                    long size;
                    // For a download the answer must be the byte count that follows the line.
                    if (!long.TryParse(answer, out size))
                        return UpdateServerResult.Error_Recevie_Packet;
                    using (FileStream file = new FileStream(saveTo, FileMode.Create, FileAccess.Write))
                    {
                        byte[] buffer = new byte[65536];
                        while (size > 0)
                        {
                            // Reads at most the remaining count, so nothing past the announced
                            // size is consumed. For example, 100000 bytes take at least one
                            // 65536-byte read and one 34464-byte read. A stream that ends before
                            // the count is reached is a receive error.
                            int read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, size));
                            if (read <= 0)
                                return UpdateServerResult.Error_Recevie_Packet;
                            file.Write(buffer, 0, read);
                            size -= read;
                        }
                    }
                }
                return UpdateServerResult.OK;
            }
            catch (IOException)
            {
                // NetworkStream reports write failures and read timeouts as IOException, and these
                // become receive errors; other exceptions, such as a file that can't be created,
                // propagate.
                return UpdateServerResult.Error_Recevie_Packet;
            }
            finally
            {
                // Each request closes its own connection, whatever the outcome.
                client.Close();
            }
        }

        private static string ReadLine(Stream stream)
        {
            // Reads one byte at a time so nothing after the newline is taken from the stream; the
            // file bytes of a GET reply must stay unread for the download loop.
            List<byte> bytes = new List<byte>();
            while (true)
            {
                int b = stream.ReadByte();
                // End of stream before a newline returns null, even if some bytes were already
                // read.
                if (b < 0)
                    return null;
                if (b == '\n')
                    break;
                bytes.Add((byte)b);
            }
            // Dropping a trailing CR lets CRLF-terminated replies compare equal to "OK".
            return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
        }
    }
}
