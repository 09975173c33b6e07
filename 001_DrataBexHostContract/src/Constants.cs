/*
 * Builds pipe addresses and QR codes that let a phone app find this PC, and offers helpers for
 * decryption and process checks. CreateQRCode calls GetBTAndIPAddress for a connection code. That
 * method joins GetIPAddress, GetBTAddress and the host name with semicolons, encrypts the result
 * with Encrypt and puts QR_CODE_PREFIX in front. IsConnectionEnable uses the same two address
 * helpers to decide whether pairing is possible at all. No state is shared between calls: every
 * method is static and reads the adapters and radio again each time.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using ZXing;
using InTheHand.Net.Bluetooth;

namespace DrataBex.Host.Contract
{
    public class Constants
    {
        /// <summary>
        /// Format slots are {0} for the user name, already cut by getHostURL, and {1} for the app
        /// name.
        /// </summary>
        public const string BaseHostURL = "net.pipe://localhost/HanUL/{0}/{1}";
        public const string ConnectAgentName = "DrataBex.Agent.exe";
        public const string SmartInputName = "SmartInput.exe";

        public const string MESSAGE_HEADER_COMMON = "Drameza";
        public const string MESSAGE_HEADER_SHOW = "Show";
        public const string MESSAGE_HEADER_SMARTINPUT = "SmartInput";

        public const int LIBRARY_SERVER_VERSION = 102;
        public const string HFK_SI = "HFK_SI";
        public const string HFK_VC = "HFK_VC";
        public const string HFK_WC = "HFK_WC";
        public const string HFK_COM = "HFK_COM";
        /// <summary>
        /// The two separators are multi-character tokens; no method in this class splits on them.
        /// </summary>
        public const string MESSAGE_SEPERATOR = "&%=Z-%&";
        public const string MSG_CONTENTS_SEPERATOR = "&%=X-%&";
        /// <summary>
        /// Status codes are sequential, from -1 (none) to 5 (background), and ReceiveStatusHandler
        /// passes them as its int status.
        /// </summary>
        public const int CONNECT_STATUS_NONE = -1;
        public const int CONNECT_STATUS_WAIT = 0;
        public const int CONNECT_STATUS_CONNECTED = 1;
        public const int CONNECT_STATUS_DISCONNECTED = 2;
        public const int CONNECT_STATUS_FUNCTION_STATE = 3;
        public const int CONNECT_STATUS_AGENT_EXIT = 4;
        public const int CONNECT_STATUS_BACKGROUND = 5;

        /// <summary>
        /// CreateQRCode compares only against QRCODE_TYPE_CONNECTION, so any value other than 0
        /// gives the install code.
        /// </summary>
        public const int QRCODE_TYPE_CONNECTION = 0;
        public const int QRCODE_TYPE_INSTALL = 1;
        public const int DEFAULT_TCP_PORT = 7779;
        /// <summary>
        /// These one-letter tags go before each address in the QR payload so the reader can tell
        /// Wi-Fi, Ethernet and Bluetooth entries apart.
        /// </summary>
        public const string WIRELESS_PREFIX = "W";
        public const string ETHERNET_PREFIX = "E";
        public const string BLUETOOTH_PREFIX = "B";

        private const int QRCODE_IMAGE_WIDTH = 256;
        private const int QRCODE_IMAGE_HEIGHT = 256;
        private const string BT_POWER_OFF = "bt_power_off";
        private const string VIRTUAL_IP = "Virtual";
        private const string TYPE_ETHERNET = "ethernet";
        private const string TYPE_WIRELESS = "wireless";
        private const string SEMI_COLON = ";";
        private const string COLON = ":";
        private const string ENCODE_UTF8 = "UTF-8";
        private const string QR_CODE_PREFIX = "Drameza";
        private const string QR_CODE_PASSWORD = "QR_CODE_PASSWORD_PLACEHOLDER";
        private const string INSTALL_URL = "market://details?id=com.drameza.office.hancomtools&referrer=utm_source%3DinhouseApp%26utm_medium%3Ddesktop-office";

        public static string getHostURL(string appName, string userName)
        {
            string tmpUserName = userName.Substring(0, Math.Min(userName.Length, 20));
            return string.Format(BaseHostURL, tmpUserName, appName);
        }

        /// <summary>
        /// Derives both key and IV from Password with PasswordDeriveBytes, using the first 32
        /// derived bytes as the key and the next 16 as the IV. The result is read as UTF-16 text,
        /// so the encrypting side must have encoded it the same way.
        /// </summary>
        public static string AESDecrypt256(string InputText, string Password)
        {
            RijndaelManaged RijndaelCipher = new RijndaelManaged();
            byte[] EncryptedData = Convert.FromBase64String(InputText);
            // The salt is the ASCII digits of the password length; an 8-character password gives
            // the salt "8".
            byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());

            PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);
            ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

            MemoryStream memoryStream = new MemoryStream(EncryptedData);

            CryptoStream cryptoStream = null;

            cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);

            // With padding the plaintext is never longer than the ciphertext, so a buffer the size
            // of the ciphertext is large enough.
            byte[] PlainText = new byte[EncryptedData.Length];
            int DecryptedCount = cryptoStream.Read(PlainText, 0, PlainText.Length);

            if (cryptoStream != null)
            {
                cryptoStream.Dispose();
                cryptoStream = null;
            }

            return Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
        }

        public static bool IsRunningProcessByName(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            return processes != null && processes.Length > 0;
        }

        public static bool IsConnectionEnable()
        {
            // With && the IP lookup runs only when no Bluetooth address was found, so it is
            // skipped when Bluetooth is available.
            if (String.IsNullOrEmpty(GetBTAddress()) &&
                String.IsNullOrEmpty(GetIPAddress()))
            {
                // 블루투스나 IP가 없는경우
                return false;
            }
            else
            {
                return true;
            }
        }

        public static System.Drawing.Bitmap CreateQRCode(int type)
        {
            BarcodeWriter writer = new BarcodeWriter();

            writer.Format = BarcodeFormat.QR_CODE;
            writer.Options.Width = QRCODE_IMAGE_WIDTH;
            writer.Options.Height = QRCODE_IMAGE_HEIGHT;

            // The character-set hint keeps the encoder in UTF-8 for the host name and URL text.
            writer.Options.Hints.Add(EncodeHintType.CHARACTER_SET, ENCODE_UTF8);

            string text = string.Empty;

            if (type == Constants.QRCODE_TYPE_CONNECTION)
            {
                text = GetBTAndIPAddress();
            }
            else
            {
                text = INSTALL_URL;
            }

            return writer.Write(text);
        }

#region "***************** For QR Code 옛날코드 ********************************"
        /// <summary>
        /// Copies up to 16 bytes of the UTF-8 key into a zeroed 16-byte buffer and uses that buffer
        /// as both the AES-128 key and the IV. Longer keys are cut to 16 bytes, and shorter ones
        /// are padded with zeros. Returns Base64 ciphertext with PKCS7 padding.
        /// </summary>
        private static string Encrypt(string plainText, string key)
        {
            var iv = new byte[16];
            var keyBytes = System.Text.Encoding.UTF8.GetBytes(key);
            Array.Copy(keyBytes, iv, Math.Min(iv.Length, keyBytes.Length));

            var aesdic = new RijndaelManaged
            {
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
                KeySize = 128,
                BlockSize = 128,
                Key = iv,
                IV = iv
            };
            var textBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            var cipherBytes = aesdic.CreateEncryptor().TransformFinalBlock(textBytes, 0, textBytes.Length);
            return Convert.ToBase64String(cipherBytes);
        }

        private static string GetBTAndIPAddress()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(QR_CODE_PREFIX);

            StringBuilder sbValue = new StringBuilder();
            sbValue.Append(GetIPAddress());
            sbValue.Append(SEMI_COLON);

            sbValue.Append(GetBTAddress());
            sbValue.Append(SEMI_COLON);

            sbValue.Append(GetPCName());

            string data = Encrypt(sbValue.ToString(), QR_CODE_PASSWORD);

            sbValue.Clear();

            sb.Append(data);
            data = sb.ToString();
            sb.Clear();

            return data;
        }

        private static string GetBTAddress()
        {

            BluetoothRadio btRadio = BluetoothRadio.PrimaryRadio;

            // (@mode: powerOff, Discoverable) 존재하지 않거나, 전원이 확실히 꺼져있는 경우 
            if (btRadio == null || btRadio.LocalAddress == null || btRadio.Mode == RadioMode.PowerOff)
            {
                return string.Empty;
            }

            // Compares this string's length with 12 below, so it expects 12 hex digits with no
            // separators.
            string macAddress = btRadio.LocalAddress.ToString();

            // MAC 주소는 항상 6개의 바이트로만 표현됨. (12자리)
            if (macAddress.Length == 12)
            {
                // Inserts a colon after every two digits and puts the Bluetooth tag first:
                // "001122AABBCC" becomes "B00:11:22:AA:BB:CC".
                StringBuilder sb = new StringBuilder();
                sb.Append(BLUETOOTH_PREFIX);
                sb.Append(macAddress.Substring(0, 2));
                sb.Append(COLON);
                sb.Append(macAddress.Substring(2, 2));
                sb.Append(COLON);
                sb.Append(macAddress.Substring(4, 2));
                sb.Append(COLON);
                sb.Append(macAddress.Substring(6, 2));
                sb.Append(COLON);
                sb.Append(macAddress.Substring(8, 2));
                sb.Append(COLON);
                sb.Append(macAddress.Substring(10, 2));

                return sb.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Considers only adapters that are up, have a gateway and whose Description does not
        /// contain "Virtual" (a case-sensitive check). From those it takes non-loopback IPv4
        /// addresses. Each later match overwrites the earlier one, so the last qualifying address
        /// of each kind is kept. Wi-Fi wins over Ethernet, and the method returns an empty string
        /// when neither is found.
        /// </summary>
        public static string GetIPAddress()
        {
            string type = "";

            UnicastIPAddressInformation wifiIP = null;
            UnicastIPAddressInformation ethernetIP = null;

            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface ni in adapters)
            {
                if (ni.OperationalStatus == OperationalStatus.Up && !ni.Description.Contains(VIRTUAL_IP))
                {
                    // 공유기나 Switch에 연결된 ip이므로, gateway ip주소가 존재하는 경우
                    IPInterfaceProperties properties = ni.GetIPProperties();
                    if (properties.GatewayAddresses.Count != 0)
                    {
                        // The enum name is used as text, so Wireless80211 counts as wireless, and
                        // Ethernet or GigabitEthernet count as Ethernet; adapters of any other
                        // type are ignored.
                        type = ni.NetworkInterfaceType.ToString();
                        if (!String.IsNullOrEmpty(type))
                        {
                            foreach (var uip in properties.UnicastAddresses)
                            {
                                if (uip.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(uip.Address))
                                {
                                    if (type.IndexOf(TYPE_WIRELESS, StringComparison.OrdinalIgnoreCase) > -1)
                                    {
                                        wifiIP = uip;
                                    }
                                    else if (type.IndexOf(TYPE_ETHERNET, StringComparison.OrdinalIgnoreCase) > -1)
                                    {
                                        ethernetIP = uip;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            StringBuilder sb = new StringBuilder();
            if (wifiIP != null)
            {
                sb.Append(WIRELESS_PREFIX);
                sb.Append(wifiIP.Address.ToString());
            }
            else if (ethernetIP != null)
            {
                sb.Append(ETHERNET_PREFIX);
                sb.Append(ethernetIP.Address.ToString());
            }
            string result = sb.ToString();
            sb.Clear();

            return result;
        }

        private static string GetPCName()
        {
            return Dns.GetHostName();
        }
#endregion
    }
}
