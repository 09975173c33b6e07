/*
 * Tests the host contract's Constants helpers and LoadDll. The QR tests render a code, read it
 * back with ZXing and check the payload. The connection code carries a fixed prefix and Base64
 * ciphertext that decrypts to three ';'-separated fields, and the install code carries a market
 * address. Encrypt256 builds ciphertext with the key derivation that AESDecrypt256 must reverse,
 * so the round trip checks both the derivation and the UTF-16 text. The remaining tests cover the
 * pipe URL, process lookup, the connection check and a loader given an empty folder.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using DrataBex.Host.Contract;
using Xunit;
using ZXing;

namespace Program.Tests.HostContract
{
    public class ConstantsTests
    {
        [Fact]
        public void HostUrlCutsTheUserNameToTwentyCharacters()
        {
            // The 26-letter name is cut to its first twenty characters, ending at 't'.
            Assert.Equal("net.pipe://localhost/HanUL/abcdefghijklmnopqrst/SmartInput",
                Constants.getHostURL("SmartInput", "abcdefghijklmnopqrstuvwxyz"));
            // A name of twenty characters or fewer is used whole.
            Assert.Equal("net.pipe://localhost/HanUL/kim/HFK_VC", Constants.getHostURL("HFK_VC", "kim"));
        }

        private static string ReadQRCode(Bitmap image)
        {
            var reader = new BarcodeReader();
            Result result = reader.Decode(image);
            // Decode returns null when it finds no code, so this assert fails with a clear
            // message.
            Assert.NotNull(result);
            return result.Text;
        }

        [Fact]
        public void ConnectionQRCodeHoldsThePrefixAndTheEncryptedAddresses()
        {
            using (Bitmap image = Constants.CreateQRCode(Constants.QRCODE_TYPE_CONNECTION))
            {
                Assert.Equal(256, image.Width);
                Assert.Equal(256, image.Height);
                string text = ReadQRCode(image);
                Assert.StartsWith("Drameza", text);

                // The payload is AES-128-CBC with the zero-padded password as key and IV.
                byte[] key = new byte[16];
                byte[] password = Encoding.UTF8.GetBytes("QR_CODE_PASSWORD_PLACEHOLDER");
                // The first 16 bytes of the password serve as both key and IV.
                Array.Copy(password, key, 16);
                byte[] cipher = Convert.FromBase64String(text.Substring("Drameza".Length));
                using (var aes = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7, Key = key, IV = key })
                {
                    byte[] plain = aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length);
                    string[] parts = Encoding.UTF8.GetString(plain).Split(';');
                    Assert.Equal(3, parts.Length);
                    // The three fields: this machine's IP address, an empty middle field and the
                    // host name.
                    Assert.Equal(Constants.GetIPAddress(), parts[0]);
                    Assert.Equal(string.Empty, parts[1]);
                    Assert.Equal(System.Net.Dns.GetHostName(), parts[2]);
                }
            }
        }

        [Fact]
        public void InstallQRCodeHoldsTheInstallAddress()
        {
            using (Bitmap image = Constants.CreateQRCode(Constants.QRCODE_TYPE_INSTALL))
            {
                Assert.StartsWith("market://details?id=", ReadQRCode(image));
            }
        }

        private static string Encrypt256(string text, string password)
        {
            // The salt is the ASCII digits of the password's length, for example "8" for
            // "password"; the first 32 derived bytes are the key and the next 16 the IV.
            var derive = new PasswordDeriveBytes(password, Encoding.ASCII.GetBytes(password.Length.ToString()));
            using (var aes = new RijndaelManaged())
            {
                // UTF-16, so the Korean characters survive the round trip.
                byte[] plain = Encoding.Unicode.GetBytes(text);
                byte[] cipher = aes.CreateEncryptor(derive.GetBytes(32), derive.GetBytes(16)).TransformFinalBlock(plain, 0, plain.Length);
                return Convert.ToBase64String(cipher);
            }
        }

        [Fact]
        public void AESDecrypt256GivesBackTheTextOnlyWithTheRightPassword()
        {
            string cipher = Encrypt256("한글 agent text", "password");
            Assert.Equal("한글 agent text", Constants.AESDecrypt256(cipher, "password"));

            string wrong;
            try
            {
                // A wrong password usually fails the padding check and throws; if it does not, the
                // output must still differ from the text.
                wrong = Constants.AESDecrypt256(cipher, "passw0rd");
            }
            catch (CryptographicException)
            {
                wrong = null;
            }
            Assert.NotEqual("한글 agent text", wrong);
        }

        [Fact]
        public void IsRunningProcessByNameFindsOnlyARunningProcess()
        {
            Assert.True(Constants.IsRunningProcessByName(Process.GetCurrentProcess().ProcessName));
            Assert.False(Constants.IsRunningProcessByName("no-such-process-" + Guid.NewGuid().ToString("N")));
            // A connection is reported exactly when an IP address is found.
            Assert.Equal(!string.IsNullOrEmpty(Constants.GetIPAddress()), Constants.IsConnectionEnable());
        }

        [Fact]
        public void LoadDllWithoutThePlugInIsNotSupported()
        {
            // A new empty folder ending in a separator, so initialize finds no plug-in to load.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            var loader = new LoadDll();
            Assert.False(loader.initialize(folder));
            Assert.False(loader.isSupported);
            Assert.Null(loader.getInstance());
        }
    }
}
