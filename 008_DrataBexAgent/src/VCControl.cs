using DrataBex.Contract;

namespace DrataBex.Agent
{
    /// <summary>
    /// Messages of the HFK_VC function: each goes whole to the channel registered for it.
    /// </summary>
    public class VCControl
    {
        public bool handleMessage(INetworkService channel, string header, string data, string url)
        {
            if (channel == null)
                return false;

            DrataBexEventLog.Debug("VCControl: message for " + url);
            channel.TransmitData(header, data, "");
            return true;
        }
    }
}
