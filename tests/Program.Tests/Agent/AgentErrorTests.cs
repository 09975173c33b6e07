/*
 * Drives the agent through error paths and awkward input: several packets in one write, a disabled
 * function, a host that stops or whose pipe breaks, malformed and cut-short packets, multi-byte
 * document names, exit with a phone connected, and a host with no agent. Each test runs the real
 * MainFrame through Agent, joins host libraries through Host and talks over loopback TCP through
 * Phone. The Agent is created before the host and disposed after it. Most tests end with
 * AgentJobTests.HangUp, which consumes the DISCONNECTED and WAIT statuses.
 */
using System;
using System.Linq;
using System.Text;
using DrataBex.Contract;
using DrataBex.Host.Contract;
using Xunit;

namespace Program.Tests.Agent
{
    /// <summary>
    /// The rules and error paths the agent's jobs rest on.
    /// </summary>
    public class AgentErrorTests
    {
        /// <summary>
        /// Z splits a packet header's fields and X the parts of a reply's content. A header split
        /// on Z holds the packet type at index 4, after the magic word, the header length, fk and
        /// the document name.
        /// </summary>
        const string Z = Phone.Z;
        const string X = Phone.X;

        [Fact]
        public void TextsThatComeInOneReadEachGetTheirOwnBin()
        {
            byte[] first = Encoding.UTF8.GetBytes("first text");
            // "first text" is 10 UTF-8 bytes and the Korean text is 2 characters but 6 bytes, so
            // the two headers carry sizes 10 and 6.
            byte[] second = Encoding.UTF8.GetBytes("둘째");
            using (var agent = new Agent())
            using (var host = AgentJobTests.JoinedHost())
            {
                var phone = new Phone();
                // Both packets go out in one write, so the test passes only if the agent splits
                // them by each header's size and not by TCP reads.
                phone.SendRaw(Phone.Packet("HFK_SI", "memo.hwp", NetworkCode.Restore, first).Concat(Phone.Packet("HFK_SI", "memo.hwp", NetworkCode.Restore, second)).ToArray());
                foreach (byte[] text in new[] { first, second })
                {
                    // Each packet yields a message with 408 at index 4, then one carrying the text
                    // and the .bin bytes that Host.Take read and deleted; AssertNothingMore then
                    // shows neither packet came twice.
                    Assert.Equal("408", ((string)host.NextMessage()[0]).Split(new[] { Z }, StringSplitOptions.None)[4]);
                    object[] message = host.NextMessage();
                    Assert.Equal(Encoding.UTF8.GetString(text), message[1]);
                    Assert.Equal(text, (byte[])message[3]);
                }
                host.AssertNothingMore();
                AgentJobTests.HangUp(phone, host);
            }
        }

        [Fact]
        public void BatchOfTheWebControlIsHandedOnOnce()
        {
            using (var agent = new Agent())
            using (var host = new Host())
            {
                // This host joins under its own URL for HFK_WC and without the -B that JoinedHost
                // passes, so its first status is WAIT for HFK_WC.
                host.Start(Constants.getHostURL("WebControl", Environment.UserName), "-F HFK_WC");
                Assert.Equal(new object[] { Constants.CONNECT_STATUS_WAIT, "HFK_WC", false }, host.NextStatus());
                var phone = new Phone();
                phone.SendRaw(Phone.Packet("HFK_WC", "page", NetworkCode.RestoreComplete, Encoding.UTF8.GetBytes("one")).Concat(Phone.Packet("HFK_WC", "page", NetworkCode.RestoreComplete, Encoding.UTF8.GetBytes("two"))).ToArray());
                // Unlike Restore for HFK_SI, each RestoreComplete reaches the handler directly,
                // with no 408 message before it, and in the order sent.
                Assert.Equal("one", host.NextMessage()[1]);
                Assert.Equal("two", host.NextMessage()[1]);
                host.AssertNothingMore();
                AgentJobTests.HangUp(phone, host);
            }
        }

        [Fact]
        public void DisabledFunctionIsNotServed()
        {
            using (var agent = new Agent())
            using (var host = AgentJobTests.JoinedHost())
            {
                host.Service.SetEnableOfFuction(Host.Url, "HFK_SI", false);
                Assert.False((bool)host.NextStatus()[2]);
                var phone = new Phone();
                phone.Send("HFK_SI", "memo.hwp", NetworkCode.Start);
                // With the function off, Start gets the reply given to a function with no channel:
                // empty fk and ResponseStart plus X. The Restore that follows reaches no handler.
                Assert.Equal(new[] { "", "memo.hwp", NetworkCode.ResponseStart + X }, phone.Receive());
                phone.Send("HFK_SI", "memo.hwp", NetworkCode.Restore, Encoding.UTF8.GetBytes("lost"));
                host.AssertNothingMore();
                AgentJobTests.HangUp(phone, host);
            }
        }

        [Fact]
        public void HostThatStoppedIsNoLongerServed()
        {
            using (var agent = new Agent())
            {
                // The empty using starts the host and disposes it at once, so StopService runs
                // first; after that Start is refused and the frame no longer holds the HFK_SI
                // channel.
                using (var host = AgentJobTests.JoinedHost()) { }
                var phone = new Phone();
                phone.Send("HFK_SI", "memo.hwp", NetworkCode.Start);
                Assert.Equal(new[] { "", "memo.hwp", NetworkCode.ResponseStart + X }, phone.Receive());
                Assert.Null(agent.Frame.FindChannel("HFK_SI", NetworkCode.Start));

                using (var host = new Host())
                {
                    host.Start();
                    // A host that joins while a phone is already connected gets CONNECTED as its
                    // first status, not WAIT.
                    Assert.Equal(new object[] { Constants.CONNECT_STATUS_CONNECTED, "HFK_SI", false }, host.NextStatus());
                    AgentJobTests.HangUp(phone, host);
                }
            }
        }

        [Fact]
        public void HostWhosePipeBreaksLeavesTheOthersServed()
        {
            using (var agent = new Agent())
            {
                // A bare pipe client registers HFK_SI under another URL by sending the Start
                // message itself, then closes the pipe at the end of the using block without
                // handling any traffic.
                using (var pipe = new System.IO.Pipes.NamedPipeClientStream(".", DrataBex.Agent.NetworkServiceHost.PipeName, System.IO.Pipes.PipeDirection.InOut))
                {
                    pipe.Connect(5000);
                    DrataBex.HostLib.PipeMessage.Write(pipe, new[] { "Start", Constants.getHostURL("Broken", Environment.UserName), "-F HFK_SI -B" });
                    // Polls up to 50 times at 100 ms, 5 s in all, until the channel exists; if it
                    // never appears, the loop just ends.
                    for (int i = 0; i < 50 && agent.Frame.FindChannel("HFK_SI", NetworkCode.Start) == null; i++)
                        System.Threading.Thread.Sleep(100);
                }
                System.Threading.Thread.Sleep(500);

                using (var host = AgentJobTests.JoinedHost())
                {
                    var phone = new Phone();
                    phone.Send("HFK_SI", "memo.hwp", NetworkCode.Start);
                    Assert.StartsWith(NetworkCode.ResponseStartChannel + X, phone.Receive()[2]);
                    Assert.Equal(Constants.CONNECT_STATUS_CONNECTED, host.NextStatus()[0]);
                    phone.Send("HFK_SI", "memo.hwp", NetworkCode.Restore, Encoding.UTF8.GetBytes("after"));
                    // The first message is the 408 one; the second carries the text, so the new
                    // host gets the traffic.
                    host.NextMessage();
                    Assert.Equal("after", host.NextMessage()[1]);
                    AgentJobTests.HangUp(phone, host);
                }
            }
        }

        [Fact]
        public void MalformedPacketDropsThePhoneAndTheAgentListensAgain()
        {
            using (var agent = new Agent())
            using (var host = AgentJobTests.JoinedHost())
            {
                var phone = new Phone();
                // The length field is "x" rather than a number and the header stops after fk.
                phone.SendRaw(Encoding.UTF8.GetBytes("Drameza" + Z + "x" + Z + "HFK_SI" + Z));
                // -1 means the agent closed the connection; had it kept waiting, the 5 s read
                // timeout would throw instead.
                Assert.Equal(-1, phone.Client.GetStream().ReadByte());
                Assert.Equal(Constants.CONNECT_STATUS_DISCONNECTED, host.NextStatus()[0]);
                Assert.Equal(Constants.CONNECT_STATUS_WAIT, host.NextStatus()[0]);
                // A fresh Phone is used because the agent already dropped the first; connecting it
                // proves the agent listens again.
                AgentJobTests.HangUp(new Phone(), host);
            }
        }

        [Fact]
        public void KoreanDocumentNameKeepsTheHeaderWhole()
        {
            byte[] text = Encoding.UTF8.GetBytes("Hello");
            byte[] file = new byte[3000];
            new Random(3).NextBytes(file);
            // Packet's length field counts UTF-8 bytes: 회의록 is 3 characters but 9 bytes, so a
            // character count would put the length 6 short.
            byte[] note = Phone.Packet("HFK_SI", "회의록.hwp", NetworkCode.Restore, text);
            byte[] photo = Phone.Packet("HFK_SI", "회의록.hwp", NetworkCode.Check, file, "사진.jpg");
            using (var agent = new Agent())
            using (var host = AgentJobTests.JoinedHost())
            {
                var phone = new Phone();
                phone.SendRaw(note);
                host.NextMessage();
                object[] message = host.NextMessage();
                // The host gets the header exactly as sent: the packet without its 5 payload
                // bytes, decoded as UTF-8.
                Assert.Equal(Encoding.UTF8.GetString(note, 0, note.Length - text.Length), message[0]);
                Assert.Equal(text, (byte[])message[3]);

                phone.SendRaw(photo);
                // The number of 408 messages before the 3000-byte file is not fixed, so all of
                // them are skipped.
                do message = host.NextMessage();
                while (((string)message[0]).Split(new[] { Z }, StringSplitOptions.None)[4] == "408");
                Assert.Equal(Encoding.UTF8.GetString(photo, 0, photo.Length - file.Length), message[0]);
                Assert.Equal(file, (byte[])message[3]);
                AgentJobTests.HangUp(phone, host);
            }
        }

        [Fact]
        public void TextAfterAFileCutShortGetsItsOwnBin()
        {
            // Files already in the folder are recorded, so that only files made during this test
            // are removed at the end.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Fabrikam/SmartInput/";
            string[] before = System.IO.Directory.CreateDirectory(folder).GetFiles().Select(f => f.FullName).ToArray();
            byte[] text = Encoding.UTF8.GetBytes("the text that comes after the file was cut short");
            byte[] file = Phone.Packet("HFK_SI", "memo.hwp", NetworkCode.Check, new byte[100], "photo.jpg");
            using (var agent = new Agent())
            using (var host = AgentJobTests.JoinedHost())
            {
                var phone = new Phone();
                // Only the header and the first 10 of the 100 payload bytes go out, leaving the
                // file 90 bytes short.
                phone.SendRaw(file.Take(file.Length - 90).ToArray());
                host.NextMessage();
                phone.Send("HFK_SI", "memo.hwp", NetworkCode.Restore, text);
                host.NextMessage();
                // The complete Restore must come out whole as the third message, and must not be
                // read as the file's missing 90 bytes.
                Assert.Equal(text, (byte[])host.NextMessage()[3]);
                AgentJobTests.HangUp(phone, host);
            }
            // Bins that reached the host were already deleted by Host.Take; this removes any other
            // file the test left.
            foreach (string bin in System.IO.Directory.GetFiles(folder).Except(before))
                System.IO.File.Delete(bin);
        }

        [Fact]
        public void ExitWithThePhoneConnectedStopsListening()
        {
            using (var agent = new Agent())
            using (var host = AgentJobTests.JoinedHost())
            {
                var phone = new Phone();
                phone.Send("HFK_SI", "memo.hwp", NetworkCode.Start);
                phone.Receive();
                Assert.Equal(Constants.CONNECT_STATUS_CONNECTED, host.NextStatus()[0]);

                agent.MenuItem("Exit").PerformClick();
                Assert.Equal(Constants.CONNECT_STATUS_AGENT_EXIT, host.NextStatus()[0]);
                Assert.Equal(-1, phone.Client.GetStream().ReadByte());
                // Waits 2 s for the agent to close its listener before checking that the port
                // refuses connections.
                System.Threading.Thread.Sleep(2000);
                Assert.Throws<System.Net.Sockets.SocketException>(() => new System.Net.Sockets.TcpClient().Connect("127.0.0.1", Constants.DEFAULT_TCP_PORT));
            }
        }

        [Fact]
        public void HostWithoutAgentIsToldNone()
        {
            using (var host = new Host())
            {
                host.Start();
                // With no agent, StartService reports NONE with an empty fk and false instead of
                // WAIT.
                Assert.Equal(new object[] { Constants.CONNECT_STATUS_NONE, "", false }, host.NextStatus());
            }
        }
    }
}
