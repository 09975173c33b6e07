/*
 * Accepts host apps on a named pipe and serves each on its own thread. Start runs a background
 * loop that opens a server instance on PipeName, waits for a client, wraps the stream in a
 * NetworkService, records it in mServices and hands it to Serve. Serve forwards Start, Send,
 * Request and Enable to the MainFrame until Stop or the end of the stream, then unregisters,
 * forgets and closes that channel. Stop sets mStopped, disposes the waiting instance and closes
 * every open channel, which ends their reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using DrataBex.Host.Contract;
using DrataBex.HostLib;

namespace DrataBex.Agent
{
    /// <summary>
    /// Where the host apps reach the agent: a named pipe at the agent's address
    /// (Constants.getHostURL of the agent for this user). Each host that connects registers its channel.
    /// </summary>
    public class NetworkServiceHost
    {
        /// <summary>
        /// Receives every command the hosts send; all serving threads share it.
        /// </summary>
        private readonly MainFrame mFrame;
        /// <summary>
        /// Open channels, touched by the listener, each serving thread and Stop, so every access
        /// locks the list.
        /// </summary>
        private readonly List<NetworkService> mServices = new List<NetworkService>();
        /// <summary>
        /// The server instance Listen created last; Stop disposes it so a pending WaitForConnection
        /// throws and the loop can end.
        /// </summary>
        private NamedPipeServerStream mListening;
        /// <summary>
        /// Set only by Stop; read by the listener and serving threads to leave their loops and to
        /// keep the errors that closing causes out of the event log.
        /// </summary>
        private bool mStopped;

        public static string PipeName
        {
            get
            {
                string url = Constants.getHostURL(Path.GetFileNameWithoutExtension(Constants.ConnectAgentName), Environment.UserName);
                return url.Substring(url.IndexOf("://") + 3).Replace('/', '_');
            }
        }

        public NetworkServiceHost(MainFrame frame)
        {
            mFrame = frame;
        }

        public void Start()
        {
            Thread thread = new Thread(Listen);
            // A background thread, so the listener does not keep the process alive once the main
            // window has closed.
            thread.IsBackground = true;
            thread.Start();
        }

        private void Listen()
        {
            while (!mStopped)
            {
                try
                {
                    // MaxAllowedServerInstances lets a new instance with the same name wait for
                    // the next host while earlier ones stay connected; each round makes one
                    // instance per client.
                    NamedPipeServerStream pipe = new NamedPipeServerStream(PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
                    mListening = pipe;
                    // Checked again after creating the instance, so a Stop that came before
                    // mListening was set does not leave this thread blocked in WaitForConnection.
                    if (mStopped)
                        break;
                    pipe.WaitForConnection();
                    NetworkService service = new NetworkService(pipe);
                    lock (mServices)
                        mServices.Add(service);
                    // Each channel gets its own reader, so a silent host does not hold up
                    // accepting the next one.
                    Thread thread = new Thread(() => Serve(service));
                    thread.IsBackground = true;
                    thread.Start();
                }
                catch (Exception ex)
                {
                    if (mStopped)
                        break;
                    DrataBexEventLog.Fatal("NetworkServiceHost: " + ex.Message);
                    // Any other failure is logged and retried after a second, so a lasting error
                    // does not spin the loop.
                    Thread.Sleep(1000);
                }
            }
        }

        private void Serve(NetworkService service)
        {
            string[] message;
            try
            {
                while ((message = service.Read()) != null)
                {
                    // message[0] is the command and message[1] the rest of the body; Fields splits
                    // that rest into the count each command takes, with any separators kept in the
                    // last field. Unknown commands are skipped.
                    if (message[0] == "Start")
                    {
                        string[] fields = PipeMessage.Fields(message[1], 2);
                        mFrame.RegisterChannel(service, fields[0], fields[1]);
                    }
                    else if (message[0] == "Send")
                    {
                        string[] fields = PipeMessage.Fields(message[1], 3);
                        mFrame.WriteData(fields[0], fields[1], fields[2]);
                    }
                    else if (message[0] == "Request")
                    {
                        string[] fields = PipeMessage.Fields(message[1], 2);
                        mFrame.RequestFunctionEnableState(fields[0], fields[1]);
                    }
                    else if (message[0] == "Enable")
                    {
                        string[] fields = PipeMessage.Fields(message[1], 3);
                        // The third field is the text the host writes with Convert.ToString(bool),
                        // parsed back here.
                        mFrame.SetEnableOfFuction(fields[0], fields[1], Convert.ToBoolean(fields[2]));
                    }
                    else if (message[0] == "Stop")
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // the host went away without Stop, or Stop closed its pipe: that channel ends as on Stop
                if (!mStopped)
                    DrataBexEventLog.Fatal("NetworkServiceHost: " + service.Url + " " + ex.Message);
            }
            // The channel leaves the frame before its pipe is closed, so the frame stops writing
            // through it; closing the pipe lets the host's reader see the end.
            mFrame.UnregisterChannel(service);
            lock (mServices)
                mServices.Remove(service);
            service.Close();
        }

        public void Stop()
        {
            // Set first, so threads woken by the disposals below treat their exceptions as a stop
            // and do not log them.
            mStopped = true;
            if (mListening != null)
                mListening.Dispose();
            lock (mServices)
            {
                // Closing a pipe ends its Serve loop, and that thread then removes the channel
                // itself; the lock holds those removals back until this loop is done.
                foreach (NetworkService service in mServices)
                    service.Close();
            }
        }
    }
}
