using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using DrataBex.Host.Contract;

namespace DrataBex.HostLib
{
    /// <summary>
    /// A host app's link to the agent (DrataBex.Agent.exe). StartService starts the agent when it is not
    /// running, joins its pipe (at Constants.getHostURL of the agent for this user) and registers the app's
    /// channel at url; the phone's messages and the agent's statuses come back through the handlers.
    /// </summary>
    public class NetworkHost : IHostService
    {
        private const int CONNECT_TIMEOUT = 10000;

        private NamedPipeClientStream mPipe;
        private Thread mReceiver;
        private ReceiveMessageHandler mMessageHandler;
        private ReceiveStatusHandler mStatusHandler;
        private string mUrl;
        private bool mStopped;

        public static bool Init()
        {
            return true;
        }

        public void StartService(string url, string arguments, ReceiveMessageHandler onMessage, ReceiveStatusHandler onStatus)
        {
            mUrl = url;
            mMessageHandler = onMessage;
            mStatusHandler = onStatus;
            mStopped = false;

            string agentName = Path.GetFileNameWithoutExtension(Constants.ConnectAgentName);
            string agentUrl = Constants.getHostURL(agentName, Environment.UserName);
            NamedPipeClientStream pipe = new NamedPipeClientStream(".", agentUrl.Substring(agentUrl.IndexOf("://") + 3).Replace('/', '_'), PipeDirection.InOut);
            int timeout = CONNECT_TIMEOUT;
            // Where processes are not named after their program (Mono names them after the runtime),
            // an agent that answers on its pipe is running too.
            if (!Constants.IsRunningProcessByName(agentName) && !Connect(pipe, 0))
            {
                try
                {
                    Process.Start(Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), Constants.ConnectAgentName), arguments);
                }
                catch (Exception ex)
                {
                    // An agent that could not be started is not waited for.
                    Console.WriteLine("NetworkHost: cannot start " + Constants.ConnectAgentName + ": " + ex.Message);
                    timeout = 0;
                }
            }
            if (!pipe.IsConnected && !Connect(pipe, timeout))
            {
                Console.WriteLine("NetworkHost: the agent does not answer.");
                pipe.Dispose();
                Status(Constants.CONNECT_STATUS_NONE, "", false);
                return;
            }
            mPipe = pipe;
            Write("Start", url, arguments);

            Thread thread = new Thread(() => Receive(pipe));
            thread.IsBackground = true;
            mReceiver = thread;
            thread.Start();
        }

        public void StopService()
        {
            mStopped = true;
            if (mPipe != null)
            {
                Write("Stop", mUrl);
                // the agent ends the channel and then closes its end: once that is read, the app is no longer served
                if (mReceiver != Thread.CurrentThread)
                    mReceiver.Join(CONNECT_TIMEOUT);
                mPipe.Dispose();
                mPipe = null;
            }
        }

        public void SendMsg(string fk, string app, string s)
        {
            Write("Send", fk, app, s);
        }

        public void RequestFunctionEnableState(string url, string functionKey)
        {
            Write("Request", url, functionKey);
        }

        public void SetEnableOfFuction(string url, string functionKey, bool enable)
        {
            Write("Enable", url, functionKey, Convert.ToString(enable));
        }

        private void Receive(Stream pipe)
        {
            string[] message;
            try
            {
                while ((message = PipeMessage.Read(pipe)) != null)
                {
                    if (message[0] == "Status")
                    {
                        string[] f = PipeMessage.Fields(message[1], 3);
                        Status(Convert.ToInt32(f[0]), f[1], Convert.ToBoolean(f[2]));
                    }
                    else if (message[0] == "Data")
                    {
                        string[] f = PipeMessage.Fields(message[1], 3);
                        if (mMessageHandler != null)
                            mMessageHandler(this, f[0], f[2], f[1]);
                    }
                }
            }
            catch (Exception ex)
            {
                if (!mStopped)
                    Console.WriteLine("NetworkHost: " + ex.Message);
            }
            if (!mStopped)
                Status(Constants.CONNECT_STATUS_NONE, "", false);
        }

        private static bool Connect(NamedPipeClientStream pipe, int timeout)
        {
            try
            {
                pipe.Connect(timeout);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void Status(int status, string functionKey, bool data)
        {
            if (mStatusHandler != null)
                mStatusHandler(this, status, functionKey, data);
        }

        private void Write(params string[] fields)
        {
            Stream pipe = mPipe;
            if (pipe == null)
                return;
            try
            {
                PipeMessage.Write(pipe, fields);
            }
            catch (Exception ex)
            {
                Console.WriteLine("NetworkHost: " + ex.Message);
            }
        }
    }
}
