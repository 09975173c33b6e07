/*
 * Walks through the agent's eight jobs, one test each: listening and the autorun settings, a host
 * joining, start and stop, text and file delivery, host-to-phone messages, the enable state,
 * listening again, and packets for an unserved function. JoinedHost and HangUp are shared with
 * AgentErrorTests. JoinedHost consumes a host's first status, and HangUp consumes the two that
 * follow a dropped phone, so each test reads only the statuses its own steps cause. Every Agent
 * outlives the Host created inside it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DrataBex.Contract;
using DrataBex.Host.Contract;
using Microsoft.Win32;
using Xunit;

namespace Program.Tests.Agent
{
    /// <summary>
    /// The agent's jobs, each through its own code: the MainFrame as Program.Main starts it, a host app
    /// joined through LoadDll and NetworkHost, a phone on loopback port 7779.
    /// </summary>
    public class AgentJobTests
    {
        const string Z = Phone.Z;
        const string X = Phone.X;

        /// <summary>The phone hangs up; the host hears of it and the agent listens again.</summary>
        internal static void HangUp(Phone phone, Host host)
        {
            // Closing the socket is the hang-up; the agent must report DISCONNECTED before WAIT,
            // and both are consumed here.
            phone.Dispose();
            Assert.Equal(Constants.CONNECT_STATUS_DISCONNECTED, host.NextStatus()[0]);
            Assert.Equal(Constants.CONNECT_STATUS_WAIT, host.NextStatus()[0]);
        }

        /// <summary>
        /// Starts with the default URL and "-F HFK_SI -B". A first status of WAIT needs a running
        /// agent, since without one it is NONE. The caller owns the host, and disposing it stops
        /// the service.
        /// </summary>
        internal static Host JoinedHost()
        {
            var host = new Host();
            host.Start();
            Assert.Equal(new object[] { Constants.CONNECT_STATUS_WAIT, "HFK_SI", false }, host.NextStatus());
            return host;
        }

        [Fact]
        public void Job1_AgentListensKeepsAutoRunInRegistryAndExits()
        {
            bool windows, office;
            using (var agent = new Agent())
            using (var host = JoinedHost())
            {
                HangUp(new Phone(), host);

                // The starting states are recorded because each click flips its item; the checks
                // and the later undo compare against them.
                windows = agent.MenuItem("AutoRun when Windows Starts").Checked;
                office = agent.MenuItem("AutoRun when Drameza Office Starts").Checked;
                agent.MenuItem("AutoRun when Windows Starts").PerformClick();
                agent.MenuItem("AutoRun when Drameza Office Starts").PerformClick();
                // If windows was false before the click, the Run key must now hold the agent's
                // value; if it was true, the value must be gone.
                using (var run = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
                    Assert.Equal(!windows, run != null && run.GetValue("DrataBex.Agent") != null);
                // The office setting is stored as a number: 1 when now on, 0 when off. For
                // example, office false before the click expects 1.
                using (var own = Registry.CurrentUser.OpenSubKey(@"Software\Hnc\DrataBex.Agent"))
                    Assert.Equal(office ? 0 : 1, own.GetValue("AutoRunWhenOfficeStart"));
            }
            // A second MainFrame reads the settings back from the registry, so both items start
            // flipped against the first run.
            using (var agent = new Agent())
            using (var host = JoinedHost())
            {
                Assert.Equal(!windows, agent.MenuItem("AutoRun when Windows Starts").Checked);
                Assert.Equal(!office, agent.MenuItem("AutoRun when Drameza Office Starts").Checked);
                // Clicking again puts both settings back where the test found them, though only
                // the Windows item is checked afterwards.
                agent.MenuItem("AutoRun when Windows Starts").PerformClick();
                agent.MenuItem("AutoRun when Drameza Office Starts").PerformClick();
                Assert.Equal(windows, agent.MenuItem("AutoRun when Windows Starts").Checked);

                // Exit tells the host AGENT_EXIT and closes the listening port, so a new
                // connection throws.
                agent.MenuItem("Exit").PerformClick();
                Assert.Equal(Constants.CONNECT_STATUS_AGENT_EXIT, host.NextStatus()[0]);
                Assert.Throws<System.Net.Sockets.SocketException>(() => new System.Net.Sockets.TcpClient().Connect("127.0.0.1", Constants.DEFAULT_TCP_PORT));
            }
        }

        [Fact]
        public void Job2_HostJoinsThroughLoadDllAndRegistersItsChannel()
        {
            using (var agent = new Agent())
            using (var host = JoinedHost())
            {
                Assert.Equal("DrataBex.HostLib.NetworkHost", host.Service.GetType().FullName);
                // Joining registered a channel for HFK_SI and Start, tied to the URL the host
                // started with.
                var channel = agent.Frame.FindChannel("HFK_SI", NetworkCode.Start);
                Assert.NotNull(channel);
                Assert.Equal(Host.Url, agent.Frame.GetUrlOfChannel(channel));
            }
        }

        [Fact]
        public void Job3_StartAndStopOfTheFunction()
        {
            using (var agent = new Agent())
            using (var host = JoinedHost())
            {
                var phone = new Phone();
                phone.Send("HFK_SI", "memo.hwp", NetworkCode.Start);
                string[] reply = phone.Receive();
                Assert.Equal("HFK_SI", reply[0]);
                Assert.Equal("memo.hwp", reply[1]);
                Assert.StartsWith(NetworkCode.ResponseStartChannel + X, reply[2]);
                // Exactly three X separators: Split gives four parts, so Length - 1 is 3.
                Assert.Equal(3, reply[2].Split(new[] { X }, StringSplitOptions.None).Length - 1);
                Assert.Equal(new object[] { Constants.CONNECT_STATUS_CONNECTED, "HFK_SI", false }, host.NextStatus());

                phone.Send("HFK_SI", "memo.hwp", NetworkCode.Stop);
                Assert.Equal(new[] { "HFK_SI", "memo.hwp", NetworkCode.ResponseStop + X }, phone.Receive());
                // Stop tells the host DISCONNECTED while the phone stays connected, so HangUp
                // still sees its own DISCONNECTED and WAIT.
                Assert.Equal(new object[] { Constants.CONNECT_STATUS_DISCONNECTED, "HFK_SI", false }, host.NextStatus());
                HangUp(phone, host);
            }
        }

        [Fact]
        public void Job4_TextAndFileReachTheHostWithTheirBinFiles()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Fabrikam/SmartInput/";
            // "Hello, " is 7 bytes and the five Korean syllables are 15 more, so the header's size
            // field must read 22 (bytes), not 12 (characters).
            byte[] text = Encoding.UTF8.GetBytes("Hello, 안녕하세요");
            byte[] file = new byte[20000];
            new Random(7).NextBytes(file);
            using (var agent = new Agent())
            using (var host = JoinedHost())
            {
                var phone = new Phone();
                phone.Send("HFK_SI", "memo.hwp", NetworkCode.Restore, text);
                object[] progress = host.NextMessage();
                // After its first field, the first header holds fk, the document, 401, 408, the
                // size and an empty name.
                Assert.Equal(new[] { "HFK_SI", "memo.hwp", "401", "408", text.Length.ToString(), "" }, ((string)progress[0]).Split(new[] { Z }, StringSplitOptions.None).Skip(1).Take(6));
                // The second message has 401 at index 4, the decoded text, a .bin path in the
                // folder, and the bytes Host.Take read before deleting that file.
                object[] message = host.NextMessage();
                Assert.Equal("401", ((string)message[0]).Split(new[] { Z }, StringSplitOptions.None)[4]);
                Assert.Equal("Hello, 안녕하세요", message[1]);
                Assert.StartsWith(folder, (string)message[2]);
                Assert.EndsWith(".bin", (string)message[2]);
                Assert.Equal(text, (byte[])message[3]);
                host.AssertNothingMore();

                phone.Send("HFK_SI", "memo.hwp", NetworkCode.Check, file, "photo.jpg");
                // The 20000-byte file yields at least two 408 messages, and more may follow, so
                // the loop skips the rest.
                object[][] progresses = Enumerable.Range(0, 2).Select(i => host.NextMessage()).ToArray();
                Assert.All(progresses, p => Assert.Equal("408", ((string)p[0]).Split(new[] { Z }, StringSplitOptions.None)[4]));
                do message = host.NextMessage();
                while (((string)message[0]).Split(new[] { Z }, StringSplitOptions.None)[4] == "408");
                string[] header = ((string)message[0]).Split(new[] { Z }, StringSplitOptions.None);
                // Fields 4 to 6 of the data header are the type, the size and the name: "404",
                // "20000" and "photo.jpg".
                Assert.Equal(new[] { "404", file.Length.ToString(), "photo.jpg" }, header.Skip(4).Take(3));
                Assert.StartsWith(folder, (string)message[2]);
                Assert.Equal(file, (byte[])message[3]);
                host.AssertNothingMore();
                HangUp(phone, host);
            }
        }

        [Fact]
        public void Job5_HostMessageReachesThePhoneFramed()
        {
            using (var agent = new Agent())
            using (var host = JoinedHost())
            {
                var phone = new Phone();
                phone.Send("HFK_SI", "memo.hwp", NetworkCode.Start);
                phone.Receive();
                // The Start reply and the CONNECTED status are consumed so that the phone's next
                // read is the host's message.
                host.NextStatus();

                host.Service.SendMsg("HFK_SI", "SmartInput", "401" + X);
                // Receive reads the content by the byte length in the frame's second field, then
                // returns fk, app name and content.
                Assert.Equal(new[] { "HFK_SI", "SmartInput", "401" + X }, phone.Receive());
                HangUp(phone, host);
            }
        }

        [Fact]
        public void Job6_FunctionEnableStateIsAskedAndSet()
        {
            using (var agent = new Agent())
            using (var host = JoinedHost())
            {
                host.Service.RequestFunctionEnableState(Host.Url, "HFK_SI");
                // HFK_SI starts out enabled. Setting it off is answered by its own FUNCTION_STATE
                // status, and asking again returns the stored false; no phone is used, so no
                // HangUp.
                Assert.Equal(new object[] { Constants.CONNECT_STATUS_FUNCTION_STATE, "HFK_SI", true }, host.NextStatus());
                host.Service.SetEnableOfFuction(Host.Url, "HFK_SI", false);
                Assert.Equal(new object[] { Constants.CONNECT_STATUS_FUNCTION_STATE, "HFK_SI", false }, host.NextStatus());
                host.Service.RequestFunctionEnableState(Host.Url, "HFK_SI");
                Assert.Equal(new object[] { Constants.CONNECT_STATUS_FUNCTION_STATE, "HFK_SI", false }, host.NextStatus());
            }
        }

        [Fact]
        public void Job7_HangUpAndInitializeConnectionListenAgain()
        {
            using (var agent = new Agent())
            using (var host = JoinedHost())
            {
                var phone = new Phone();
                phone.Send("HFK_SI", "memo.hwp", NetworkCode.Start);
                phone.Receive();
                Assert.Equal(Constants.CONNECT_STATUS_CONNECTED, host.NextStatus()[0]);
                HangUp(phone, host);

                agent.MenuItem("Initialize Connection").PerformClick();
                // Initialize Connection reports DISCONNECTED for HFK_SI and then WAIT even with no
                // phone connected, and the next phone is served as before.
                Assert.Equal(new object[] { Constants.CONNECT_STATUS_DISCONNECTED, "HFK_SI", false }, host.NextStatus());
                Assert.Equal(Constants.CONNECT_STATUS_WAIT, host.NextStatus()[0]);

                var again = new Phone();
                again.Send("HFK_SI", "memo.hwp", NetworkCode.Start);
                Assert.StartsWith(NetworkCode.ResponseStartChannel + X, again.Receive()[2]);
                Assert.Equal(Constants.CONNECT_STATUS_CONNECTED, host.NextStatus()[0]);
                HangUp(again, host);
            }
        }

        [Fact]
        public void Job8_PacketForAFunctionWithoutChannelGetsResponseStartOnly()
        {
            using (var agent = new Agent())
            using (var host = JoinedHost())
            {
                var phone = new Phone();
                // Only HFK_SI has a channel, so Start for HFK_WC gets an empty fk with
                // ResponseStart plus X, and the Restore for HFK_COM reaches no handler.
                phone.Send("HFK_WC", "slides.show", NetworkCode.Start);
                Assert.Equal(new[] { "", "slides.show", NetworkCode.ResponseStart + X }, phone.Receive());
                phone.Send("HFK_COM", "memo.hwp", NetworkCode.Restore, Encoding.UTF8.GetBytes("lost"));
                host.AssertNothingMore();
                HangUp(phone, host);
            }
        }
    }
}
