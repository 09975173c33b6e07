/*
 * Defines the callback types and the service contract a host uses to start or stop a named pipe
 * service, send messages and query or set function enable states by key.
 */
namespace DrataBex.Host.Contract
{
    public delegate void ReceiveMessageHandler(object sender, string header, string data, string path);
    public delegate void ReceiveStatusHandler(object sender, int status, string functionKey, bool data);

    public interface IHostService
    {
        void StartService(string url, string arguments, ReceiveMessageHandler onMessage, ReceiveStatusHandler onStatus);
        void StopService();

        void SendMsg(string fk, string app, string s);
        void RequestFunctionEnableState(string url, string functionKey);
        void SetEnableOfFuction(string url, string functionKey, bool enable);
    }
}
