/*
 * Identifies this PC for status reports by a hash of its machine name and by its first IPv4
 * address.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace EvriLor.Update.UpdateControl.Util
{
    // 상태 보고에 쓰는 이 PC의 식별자와 주소
    public class SystemInfo
    {
        public static string GetUniqueID()
        {
            // The MD5 of the UTF-8 machine name, written as 32 uppercase hex digits, so the same
            // name always gives the same ID.
            byte[] hash = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        public static string GetIP()
        {
            try
            {
                foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (address.AddressFamily == AddressFamily.InterNetwork)
                        return address.ToString();
                }
            }
            catch (SocketException)
            {
            }
            return IPAddress.Loopback.ToString();
        }
    }
}
