namespace DrataBex.Contract
{
    /// <summary>
    /// The channel to one host app: status changes and the phone's messages go to the host through it.
    /// </summary>
    public interface INetworkService
    {
        void NotifyStatus(int status, string functionKey, bool data);
        void TransmitData(string header, string data, string path);
    }
}
