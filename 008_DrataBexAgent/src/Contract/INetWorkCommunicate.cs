namespace DrataBex.Contract
{
    /// <summary>
    /// The link to the phone: the agent's communicator listens for it, reads its packets and sends replies.
    /// </summary>
    public interface INetWorkCommunicate
    {
        bool Init();
        void ResetNetworkState();
        void Disconnect(bool restart);
        void Dispose();
        int GetStatus();
        bool SendData(byte[] data);
        void WriteData(string fk, string app, string str);
    }
}
