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
        const string Z = Phone.Z;
        const string X = Phone.X;

        [Fact]
        public void TextsThatComeInOneReadEachGetTheirOwnBin()
        {
            byte[] first = Encoding.UTF8.GetBytes("first text");
            byte[] second = Encoding.UTF8.GetBytes("둘째");
            using (var agent = new Agent())
            using (var host = AgentJobTests.JoinedHost())
            {
                var phone = new Phone();
                phone.SendRaw(Phone.Packet("HFK_SI", "memo.hwp", NetworkCode.Restore, first).Concat(Phone.Packet("HFK_SI", "memo.hwp", NetworkCode.Restore, second)).ToArray());
                foreach (byte[] text in new[] { first, second })
                {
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
                host.Start(Constants.getHostURL("WebControl", Environment.UserName), "-F HFK_WC");
                Assert.Equal(new object[] { Constants.CONNECT_STATUS_WAIT, "HFK_WC", false }, host.NextStatus());
                var phone = new Phone();
                phone.SendRaw(Phone.Packet("HFK_WC", "page", NetworkCode.RestoreComplete, Encoding.UTF8.GetBytes("one")).Concat(Phone.Packet("HFK_WC", "page", NetworkCode.RestoreComplete, Encoding.UTF8.GetBytes("two"))).ToArray());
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
                using (var host = AgentJobTests.JoinedHost()) { }
                var phone = new Phone();
                phone.Send("HFK_SI", "memo.hwp", NetworkCode.Start);
                Assert.Equal(new[] { "", "memo.hwp", NetworkCode.ResponseStart + X }, phone.Receive());
                Assert.Null(agent.Frame.FindChannel("HFK_SI", NetworkCode.Start));

                using (var host = new Host())
                {
                    host.Start();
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
                using (var pipe = new System.IO.Pipes.NamedPipeClientStream(".", DrataBex.Agent.NetworkServiceHost.PipeName, System.IO.Pipes.PipeDirection.InOut))
                {
                    pipe.Connect(5000);
                    DrataBex.HostLib.PipeMessage.Write(pipe, new[] { "Start", Constants.getHostURL("Broken", Environment.UserName), "-F HFK_SI -B" });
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
                    host.NextMessage();
                    Assert.Equal("after", host.NextMessage()[1]);
                    AgentJobTests.HangUp(phone, host);
                }
            }
        }

        [Fact]
        public void MalformedPacketDropsThePhoneUntilInitializeConnection()
        {
            using (var agent = new Agent())
            using (var host = AgentJobTests.JoinedHost())
            {
                var phone = new Phone();
                phone.SendRaw(Encoding.UTF8.GetBytes("Drameza" + Z + "x" + Z + "HFK_SI" + Z));
                Assert.Equal(-1, phone.Client.GetStream().ReadByte());
                Assert.Throws<System.Net.Sockets.SocketException>(() => new System.Net.Sockets.TcpClient().Connect("127.0.0.1", Constants.DEFAULT_TCP_PORT));

                agent.MenuItem("Initialize Connection").PerformClick();
                Assert.Equal(Constants.CONNECT_STATUS_DISCONNECTED, host.NextStatus()[0]);
                Assert.Equal(Constants.CONNECT_STATUS_WAIT, host.NextStatus()[0]);
                AgentJobTests.HangUp(new Phone(), host);
            }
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
                Assert.Equal(new object[] { Constants.CONNECT_STATUS_NONE, "", false }, host.NextStatus());
            }
        }
    }
}
