using System;
using System.IO;
using DrataBex.Contract;
using DrataBex.HostLib;

namespace DrataBex.Agent
{
    /// <summary>
    /// The pipe to one host app (its NetworkHost).
    /// </summary>
    public class NetworkService : INetworkService
    {
        private readonly Stream mPipe;

        public string Url { get; set; }
        public string FunctionKey { get; set; }

        public NetworkService(Stream pipe)
        {
            mPipe = pipe;
        }

        public void NotifyStatus(int status, string functionKey, bool data)
        {
            Write("Status", Convert.ToString(status), functionKey, Convert.ToString(data));
        }

        public void TransmitData(string header, string data, string path)
        {
            Write("Data", header, path, data);
        }

        /// <summary>
        /// The next message as its command and the rest of the body, or null when the host is gone.
        /// </summary>
        public string[] Read()
        {
            return PipeMessage.Read(mPipe);
        }

        private void Write(params string[] fields)
        {
            try
            {
                PipeMessage.Write(mPipe, fields);
            }
            catch (Exception ex)
            {
                DrataBexEventLog.Fatal("NetworkService: " + Url + " " + ex.Message);
            }
        }

        public void Close()
        {
            mPipe.Dispose();
        }
    }
}
