using DrataBex.Host.Contract;

namespace DrataBex.Contract
{
    /// <summary>
    /// What the agent tells its main frame (UpdateUI type).
    /// </summary>
    public class ReceiveDataType
    {
        public const int StatusNetwork = 0;
        public const int FileName = 1;
        public const int FrameUrl = 2;
    }

    /// <summary>
    /// State of the phone's socket, handed to the host apps as their connect status.
    /// </summary>
    public enum SocketStatus
    {
        Error = Constants.CONNECT_STATUS_NONE,
        Listen = Constants.CONNECT_STATUS_WAIT,
        Connected = Constants.CONNECT_STATUS_CONNECTED,
        Disconnecting = Constants.CONNECT_STATUS_DISCONNECTED,
    }

    /// <summary>
    /// Told to the other host apps when one function key takes the phone over (HFK_VC).
    /// </summary>
    public enum SocketSubStatus
    {
        HiDisconnected = 6,
        HiFinish = 7,
    }

    /// <summary>
    /// A function's own channel turned on or off by the phone.
    /// </summary>
    public enum ConnStatus
    {
        ConnStatusOn = Constants.CONNECT_STATUS_CONNECTED,
        ConnStatusOff = Constants.CONNECT_STATUS_DISCONNECTED,
    }

    /// <summary>
    /// Packet types of the phone protocol. The SmartInput (HFK_SI) types are SmartInput's message codes:
    /// a text comes whole in one packet, a file in as many reads as it takes, and ResponseCheck is the
    /// progress header the host shows first.
    /// </summary>
    public class NetworkCode
    {
        private const int SI_MSG_IO_BASE = 400;
        private const int COMMON_MSG_IO_BASE = 500;
        private const int WC_MSG_IO_BASE = 600;

        public const int Restore = SI_MSG_IO_BASE + 1;
        public const int Check = SI_MSG_IO_BASE + 4;
        public const int ResponseCheck = SI_MSG_IO_BASE + 8;

        public const int Start = COMMON_MSG_IO_BASE + 1;
        public const int Stop = COMMON_MSG_IO_BASE + 2;
        public const int Interrupt = COMMON_MSG_IO_BASE + 3;
        public const int Finish = COMMON_MSG_IO_BASE + 5;
        public const int ResponseStartChannel = COMMON_MSG_IO_BASE + 11;
        public const int ResponseStart = COMMON_MSG_IO_BASE + 12;
        public const int ResponseStop = COMMON_MSG_IO_BASE + 13;

        public const int RestoreComplete = WC_MSG_IO_BASE + 1;
    }
}
