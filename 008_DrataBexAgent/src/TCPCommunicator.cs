/*
 * Runs a single-client TCP server that receives framed text-and-file messages and hands them to
 * channels looked up through the MainFrame. Init opens a listener and starts an accept thread.
 * That thread takes one connection, stops the listener, starts the frame's timer and hands the
 * socket to a connected thread that runs ReadData. ReadData parses header chunks, answers start
 * and stop requests, writes file payloads to .bin files, and forwards each message once its
 * announced length has arrived. Disconnect and ResetNetworkState share the instance lock, tear
 * down the socket, listener and both threads, and schedule Init so the server listens again.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Net.Mime;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DrataBex.Contract;
using DrataBex.Host.Contract; //already added in reference.

namespace DrataBex.Agent
{
    public class TCPCommunicator : INetWorkCommunicate
    {
        /// <summary>
        /// The accept thread waits for the single client, and the connected thread runs ReadData on
        /// it. Disconnect and ResetNetworkState abort both threads and set these fields to null.
        /// </summary>
        private Thread          mTCPAcceptThread;
        private Thread          mTCPConnectedThread;
        /// <summary>
        /// The listener and the client socket are shared between the worker threads and the locked
        /// teardown methods. mListener is stopped once a client is accepted, so only one connection
        /// is served until Init runs again.
        /// </summary>
        private TcpListener     mListener;
        private Socket          mSocket;
        /// <summary>
        /// Every UI, timer and channel call goes through this frame. When it is null, the helpers
        /// at the end do nothing and FindChannel yields null.
        /// </summary>
        private MainFrame       mFrame;

        public TCPCommunicator(MainFrame frame)
        {
            // The constructor only stores the frame; nothing listens until Init is called.
            mFrame = frame;
        }

        public bool Init()
        {
            // The IPAddress config value wins over Constants.GetIPAddress(). The value must start
            // with W or E; that letter is dropped before parsing, so a W followed by a dotted
            // address listens on that address. An empty value, or any other first letter, returns
            // false without posting any status.
            string ipAddress = System.Configuration.ConfigurationManager.AppSettings["IPAddress"] ?? Constants.GetIPAddress();
            if (string.IsNullOrEmpty(ipAddress) || (!ipAddress.StartsWith("W") && !ipAddress.StartsWith("E")))
                return false;

            try
            {
                // IPAddress.Parse throws on a malformed address. The outer catch then logs the
                // error and posts the Error status to the UI and all channels.
                IPAddress listenAddress = IPAddress.Parse(ipAddress.Substring(1));

                /* Initializes the Listener */
                mListener = new TcpListener(listenAddress, Constants.DEFAULT_TCP_PORT);

                /* Start Listeneting at the specified port */
                mListener.Start();

                Console.WriteLine("The server IP address is " + mListener.LocalEndpoint);
                Console.WriteLine("Waiting for TCP connection...");

                try
                {
                    /* Start Acceptting Thread */
                    mTCPAcceptThread = new Thread(new ThreadStart(TCPAcceptThread));
                    mTCPAcceptThread.Start();
                    /* Update UI With the notify NetworkStatus */
                    updateUI(ReceiveDataType.StatusNetwork, null, (int)SocketStatus.Listen);
                    // The Listen status is posted only after the accept thread has started. Init
                    // returns true although no client has connected yet.
                    NotifyNetworkStatusAll((int)SocketStatus.Listen);
                    return true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("\n" + ex.ToString());
                    updateUI(ReceiveDataType.StatusNetwork, null, (int)SocketStatus.Error);
                    NotifyNetworkStatusAll((int)SocketStatus.Error);
                }
                // This line is reached only when starting the accept thread failed.
                // Disconnect(false) releases the listener without scheduling another Init.
                Disconnect(false);
            }
            catch (Exception e)
            {
                DrataBexEventLog.Fatal("InitTCP: " + e);
                updateUI(ReceiveDataType.StatusNetwork, null, (int)SocketStatus.Error);
                NotifyNetworkStatusAll((int)SocketStatus.Error);
            }
            return false;
        }

        void TCPAcceptThread()
        {
            try
            {
                // AcceptSocket blocks until one client connects. Disconnect and ResetNetworkState
                // stop the listener or abort this thread to release it, which ends in the catch
                // blocks below.
                Socket client = mListener.AcceptSocket();
                /* Update UI With the notify NetworkStatus */
                updateUI(ReceiveDataType.StatusNetwork, null, (int)SocketStatus.Connected);
                // Stopping the listener right after the first accept refuses later clients. A new
                // listener exists only after Disconnect(true) or ResetNetworkState runs Init
                // again.
                mListener.Stop();

                /* Start Timer */
                StartTimer();

                if (client != null)
                    connected(client);
            }
            catch (ThreadAbortException ex)
            {
                // An abort from a teardown is only logged here, and then the accept thread ends.
                Console.WriteLine("\n" + ex.ToString());
                DrataBexEventLog.Fatal("TCPAcceptThread " + ex);
            }
            catch (Exception ex)
            {
                Console.WriteLine("\n" + ex.ToString());
                DrataBexEventLog.Fatal("TCPAcceptThread " + ex);
            }
        }

        private void connected(Socket client)
        {
            Console.WriteLine("\nTCP Connected");
            // mSocket is set before the connected thread starts, so ConnectedThread sees it. A
            // teardown on another thread may later set it to null.
            mSocket = client;
            mTCPConnectedThread = new Thread(new ThreadStart(ConnectedThread));
            mTCPConnectedThread.Start();
        }

        private void ConnectedThread()
        {
            // ReadData returns when the peer closes, a read fails or the thread is aborted. The
            // socket is closed here only if no teardown has already cleared the field.
            if (mSocket != null)
                ReadData(mSocket);
            /* End */
            if (mSocket != null)
            {
                mSocket.Close();
                mSocket = null;
            }
        }

        /// <summary>
        /// A chunk whose text starts with the header word opens a message. Its SEPARATOR-split
        /// fields give the byte length of the leading text part, the function key, the presentation
        /// name, the type code and the payload length. Later chunks without that word count toward
        /// the same message. The locals below carry one message's state across receives and are
        /// reset once readSize reaches fileLength.
        /// </summary>
        private void ReadData(Socket socket)
        {
            const String SEPARATOR = "&%=Z-%&";
            const String CONTENTS_SEPARATOR = "&%=X-%&";
            const String PACKET_HEADER = "Drameza&%=Z-%&";

            StringBuilder reply = new StringBuilder();
            String[] separators;
            String[] packetHeaders;
            INetworkService channel = null;
            FileStream fileStream = null;
            // fileLength is the announced total of text part plus payload. readSize counts the
            // bytes received so far for the current message.
            long fileLength = 0;
            long readSize = 0;
            String presentationName = null;
            String realDocName = null;
            String fileName = null;
            String function = null;
            // This flag is set when a branch has already answered or forwarded the message. It
            // stops the completion step from sending the message to the channel a second time and
            // is cleared after each completed message.
            bool isAlreadyWriteData = false;
            int dataLength = 0;
            String content = null;
            String progressHeader = null;
            String subPacket = null;
            int typeData = -1;
            int packetCount = 0;
            // Byte offset into the receive buffer of the next packet, used when one chunk holds
            // several packets.
            int restOffsetOfPacket = 0;

            separators = new String[] { SEPARATOR };
            packetHeaders = new String[] { PACKET_HEADER };

            if (socket != null)
            {
                try
                {
                    /* Receive data from Client */
                    byte[] data = new byte[8192];
                    // One receive reads at most 8192 bytes. The Restore and RestoreComplete
                    // branches parse only the packets inside that single chunk.
                    int totalBytes = 0;
                    while (true)
                    {
                        try
                        {
                            totalBytes = socket.Receive(data);
                            String str;
                            String[] results;
                            String[] packets;
                            if (totalBytes > 0)
                            {
                                /* Reset the Timer Cnt */
                                ResetTimer();

                                // The chunk is decoded as UTF-8, and NUL characters are trimmed
                                // from both ends.
                                str = (System.Text.Encoding.UTF8.GetString(data, 0, totalBytes)).Trim('\0');

                                // Only a chunk that begins with the header word starts a new
                                // message. Any other chunk goes to the continuation branch and
                                // counts as payload.
                                if (str.StartsWith("Drameza"))
                                {
                                    results = str.Split(separators, StringSplitOptions.None);
                                    // The fields are: [1] byte length of the text part, [2]
                                    // function key, [3] presentation name, [4] type code, and [5]
                                    // payload length, read below. Too few fields throw
                                    // IndexOutOfRangeException and non-numeric fields throw in
                                    // Convert; the catch turns either into a disconnect.
                                    dataLength = Convert.ToInt32(results[1]); // 데이터 길이
                                    function = results[2]; // 기능키
                                    presentationName = results[3]; // 문서명
                                    typeData = Convert.ToInt32(results[4]); // 데이터 타입

                                    Encoding startEnc = Encoding.UTF8;
                                    byte[] startBytes = startEnc.GetBytes(str);
                                    // realDocName is the first dataLength bytes of the chunk
                                    // re-encoded as UTF-8, which is the text part including its
                                    // header fields. It is shown in the UI.
                                    realDocName = startEnc.GetString(startBytes, 0, dataLength);
                                    updateUI(ReceiveDataType.FileName, realDocName, 0);
                                    // Example: dataLength 60 and results[5] of 200 give fileLength
                                    // 260. A first chunk of 300 bytes sets readSize to 300, so the
                                    // completion step finishes the message in the same pass.
                                    fileLength = Convert.ToInt64(results[5]) + dataLength; // 원본파일 + 문서명
                                    readSize = totalBytes;

                                    // The channel is chosen by function key and type code. Null
                                    // means no channel matched, and the branches below skip their
                                    // channel calls.
                                    channel = FindChannel(function, typeData);
                                    bool isResponded = false;
                                    /* 통신 시작 또는 중지 */
                                    if (typeData == NetworkCode.Start)
                                    {
                                        if (channel != null)
                                        {
                                            if (reply == null)
                                            {
                                                reply = new StringBuilder();
                                            }
                                            else
                                            {
                                                reply.Clear();
                                            }
                                            // The start reply is the ResponseStartChannel code
                                            // followed by the focused window name and the active
                                            // window title, each closed by CONTENTS_SEPARATOR. It
                                            // is written back through the frame under this
                                            // function key.
                                            reply.Append(Convert.ToString(NetworkCode.ResponseStartChannel));
                                            reply.Append(CONTENTS_SEPARATOR);
                                            reply.Append(Win32Api.GetFocusedWindowName());
                                            reply.Append(CONTENTS_SEPARATOR);
                                            reply.Append(Win32Api.GetActiveWindowTitle());
                                            reply.Append(CONTENTS_SEPARATOR);
                                            this.WriteData(function, presentationName, reply.ToString());
                                            channel.NotifyStatus((int)ConnStatus.ConnStatusOn, function, false);

                                            isResponded = true;
                                            reply.Clear();
                                        }
                                        // For HFK_VC, every channel except the one just found
                                        // receives the HiDisconnected sub-status for this key.
                                        if (function == "HFK_VC")
                                        {
                                            NotifyNetworkStatusAllExcludeChannel(channel, function, (int)SocketSubStatus.HiDisconnected);
                                        }

                                        // When no channel matched, the client still gets a plain
                                        // ResponseStart reply, written with an empty function key.
                                        if (!isResponded)
                                        {
                                            if (reply == null)
                                            {
                                                reply = new StringBuilder();
                                            }
                                            else
                                            {
                                                reply.Clear();
                                            }
                                            reply.Append(Convert.ToString(NetworkCode.ResponseStart));
                                            reply.Append(CONTENTS_SEPARATOR);
                                            this.WriteData("", presentationName, reply.ToString());
                                            reply.Clear();
                                        }
                                        // Start is fully answered here, so the completion step
                                        // must not forward it.
                                        isAlreadyWriteData = true;
                                    }
                                    else if (typeData == NetworkCode.Stop)
                                    {
                                        // Stop replies with ResponseStop and turns the channel
                                        // off. It leaves isAlreadyWriteData false, so once the
                                        // message is complete the completion step also calls
                                        // TransmitData on the channel.
                                        if (channel != null)
                                        {
                                            if (reply == null)
                                            {
                                                reply = new StringBuilder();
                                            }
                                            else
                                            {
                                                reply.Clear();
                                            }
                                            reply.Append(Convert.ToString(NetworkCode.ResponseStop));
                                            reply.Append(CONTENTS_SEPARATOR);
                                            this.WriteData(function, presentationName, reply.ToString());
                                            channel.NotifyStatus((int)ConnStatus.ConnStatusOff, function, false);
                                            reply.Clear();
                                        }
                                        if (function == "HFK_VC")
                                        {
                                            // For HFK_VC, all channels, this one included, receive
                                            // HiDisconnected. Start and Interrupt instead exclude
                                            // the current channel.
                                            NotifyNetworkStatusAll(function, (int)SocketSubStatus.HiDisconnected);
                                        }
                                    }
                                    else if (typeData == NetworkCode.Interrupt)
                                    {
                                        // Interrupt turns the channel back on without sending any
                                        // reply to the client.
                                        if (channel != null)
                                        {
                                            channel.NotifyStatus((int)ConnStatus.ConnStatusOn, function, false);
                                        }
                                        if (function == "HFK_VC")
                                        {
                                            NotifyNetworkStatusAllExcludeChannel(channel, function, (int)SocketSubStatus.HiDisconnected);
                                        }
                                        isAlreadyWriteData = true;
                                    }
                                    else if (typeData == NetworkCode.Finish)
                                    {
                                        if (function == "HFK_VC")
                                        {
                                            // Finish only broadcasts HiFinish for HFK_VC; for
                                            // other keys it is marked handled and nothing is sent.
                                            NotifyNetworkStatusAll(function, (int)SocketSubStatus.HiFinish);
                                        }
                                        isAlreadyWriteData = true;
                                    }
                                    else
                                    {
                                        // For data messages the content is the last SEPARATOR
                                        // field. fileName is cleared here, so only the HFK_SI
                                        // branches below give the channel a file path.
                                        content = results[results.Length - 1];

                                        fileName = "";

                                        if (function == "HFK_VC")
                                        {
                                            // The HFK_VC handler decides whether it consumed the
                                            // message. True marks it handled and shows the frame
                                            // URL in the UI; false leaves it to the completion
                                            // step.
                                            isAlreadyWriteData = mFrame.mVCControl.handleMessage(channel, realDocName, content, getUrlOfChannel(channel));

                                            if (isAlreadyWriteData)
                                            {
                                                updateUI(ReceiveDataType.FrameUrl, realDocName, 0);
                                            }
                                        }
                                        else if (function == "HFK_SI")
                                        {
                                            if (typeData == NetworkCode.Check)
                                            {
                                                // Check starts a new file transfer, so a stream left
                                                // open from an unfinished transfer is closed first.
                                                if (fileStream != null)
                                                {
                                                    fileStream.Close();
                                                    fileStream = null;
                                                }
                                                if (channel != null)
                                                {
                                                    // The progress header repeats fields 1 to 4, inserts
                                                    // ResponseCheck, then adds fields 5 and 6, so a
                                                    // Check header needs at least seven fields.
                                                    // Continuation chunks resend this same header with
                                                    // the growing readSize.
                                                    progressHeader = results[1] + SEPARATOR +
                                                                    results[2] + SEPARATOR +
                                                                    results[3] + SEPARATOR +
                                                                    results[4] + SEPARATOR +
                                                                    NetworkCode.ResponseCheck + SEPARATOR +
                                                                    results[5] + SEPARATOR +
                                                                    results[6] + SEPARATOR;
                                                    channel.TransmitData(progressHeader, Convert.ToString(readSize), "");
                                                }
                                                /* Create copy file */
                                                fileName = Utility.getApplicationFolder("SmartInput") + DateTime.Now.ToString("yyyyMMddhhmmss") + new Random().Next() + ".bin";
                                                if (fileStream == null)
                                                {
                                                    fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                                                }
                                                // The bytes after the first dataLength bytes of this
                                                // chunk are payload. For example, a 300-byte chunk
                                                // with dataLength 60 writes 240 bytes.
                                                fileStream.Write(data, dataLength, totalBytes - dataLength);
                                            }
                                            else if (typeData == NetworkCode.Restore)
                                            {
                                                if (fileStream != null)
                                                {
                                                    fileStream.Close();
                                                    fileStream = null;
                                                }
                                                // A Restore chunk may hold several packets.
                                                // Splitting on PACKET_HEADER removes the header, so
                                                // it is added back before each packet is split into
                                                // fields again.
                                                packets = str.Split(packetHeaders, StringSplitOptions.RemoveEmptyEntries);
                                                packetCount = packets.Length;
                                                int packetIndex = 0;
                                                restOffsetOfPacket = 0;
                                                while (packetCount > packetIndex)
                                                {
                                                    subPacket = PACKET_HEADER + packets[packetIndex++];
                                                    if (!String.IsNullOrEmpty(subPacket))
                                                    {
                                                        results = subPacket.Split(separators, StringSplitOptions.None);
                                                        // Packets with seven or fewer fields are skipped
                                                        // without any notice.
                                                        if (results.Length > 6)
                                                        {
                                                            dataLength = Convert.ToInt32(results[1]); // 데이터 길이
                                                            function = results[2]; // 기능키
                                                            presentationName = results[3]; // 문서명
                                                            typeData = Convert.ToInt32(results[4]); // 데이터 타입

                                                            startBytes = startEnc.GetBytes(subPacket);
                                                            realDocName = startEnc.GetString(startBytes, 0, dataLength);

                                                            content = results[results.Length - 1];

                                                            if (channel != null)
                                                            {
                                                                if (typeData == NetworkCode.Restore)
                                                                {
                                                                    progressHeader = results[1] + SEPARATOR +
                                                                                    results[2] + SEPARATOR +
                                                                                    results[3] + SEPARATOR +
                                                                                    results[4] + SEPARATOR +
                                                                                    NetworkCode.ResponseCheck + SEPARATOR +
                                                                                    results[5] + SEPARATOR +
                                                                                    results[6] + SEPARATOR;
                                                                    // The progress reported for a Restore packet is its
                                                                    // full size, payload plus text part, because the
                                                                    // packet arrived whole.
                                                                    channel.TransmitData(progressHeader, Convert.ToString(Convert.ToInt64(results[5]) + dataLength), "");
                                                                    /* Create copy file */
                                                                    fileName = Utility.getApplicationFolder("SmartInput") + DateTime.Now.ToString("yyyyMMddhhmmss") + new Random().Next() + ".bin";
                                                                    if (fileStream == null)
                                                                    {
                                                                        fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                                                                    }
                                                                    // Each packet's payload follows its text part in the
                                                                    // buffer, and restOffsetOfPacket moves past both.
                                                                    // Example: two packets with 40 text bytes and 100
                                                                    // payload bytes each write data[40..140) and then
                                                                    // data[180..280).
                                                                    fileStream.Write(data, dataLength + restOffsetOfPacket, (int)Convert.ToInt64(results[5]));
                                                                    restOffsetOfPacket += dataLength + (int)Convert.ToInt64(results[5]);
                                                                    // Each packet gets its own file, closed at once, so
                                                                    // the channel receives a finished file path for each
                                                                    // packet.
                                                                    fileStream.Close();
                                                                    fileStream = null;
                                                                    if (!isAlreadyWriteData)
                                                                        channel.TransmitData(realDocName, content, fileName);
                                                                }
                                                                else
                                                                {
                                                                    // Non-Restore packets in the same chunk carry only
                                                                    // text and go to the channel without a file path.
                                                                    if (!isAlreadyWriteData)
                                                                        channel.TransmitData(realDocName, content, "");
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // Every packet was handled inside the loop, so the
                                                // completion step skips this message.
                                                isAlreadyWriteData = true;
                                            }
                                        }
                                        else if (function == "HFK_WC")
                                        {
                                            if (typeData == NetworkCode.RestoreComplete)
                                            {
                                                // RestoreComplete splits the chunk the same way but
                                                // writes no file. Each packet's name and content go
                                                // to the channel together with fileName, which was
                                                // cleared above, and the loop pauses 10 ms before
                                                // the next packet.
                                                packets = str.Split(packetHeaders, StringSplitOptions.RemoveEmptyEntries);
                                                packetCount = packets.Length;
                                                int packetIndex = 0;
                                                restOffsetOfPacket = 0;
                                                while (packetCount > packetIndex)
                                                {
                                                    subPacket = PACKET_HEADER + packets[packetIndex++];
                                                    if (!String.IsNullOrEmpty(subPacket))
                                                    {
                                                        results = subPacket.Split(separators, StringSplitOptions.None);
                                                        if (results.Length > 6)
                                                        {
                                                            dataLength = Convert.ToInt32(results[1]); // 데이터 길이
                                                            function = results[2]; // FUNCTION_KEY
                                                            presentationName = results[3]; // 문서명
                                                            typeData = Convert.ToInt32(results[4]); // 데이터 타입

                                                            startBytes = startEnc.GetBytes(subPacket);
                                                            realDocName = startEnc.GetString(startBytes, 0, dataLength);

                                                            content = results[results.Length - 1];
                                                            if (channel != null)
                                                            {
                                                                channel.TransmitData(realDocName, content, fileName);
                                                            }
                                                            System.Threading.Thread.Sleep(10);
                                                        }
                                                    }
                                                }
                                                isAlreadyWriteData = true;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A continuation chunk adds to readSize and, for HFK_SI, sends
                                    // progress using the header built from the Check message. The
                                    // whole chunk is then appended to the open file, if there is
                                    // one.
                                    readSize += totalBytes;
                                    if (channel != null && function == "HFK_SI")
                                    {
                                        if (progressHeader != null)
                                        {
                                            channel.TransmitData(progressHeader, Convert.ToString(readSize), "");
                                        }
                                    }
                                    if (fileStream != null)
                                    {
                                        fileStream.Write(data, 0, totalBytes);
                                    }
                                    if (readSize >= fileLength)
                                    {
                                        DrataBexEventLog.Debug("File tranmit complete.");
                                    }
                                }
                            }
                            else
                            {
                                // Receive returns 0 when the peer closes, which ends the loop.
                                // Disconnect(true) runs 500 ms later on a thread-pool task instead
                                // of this thread, and it schedules Init so the server listens
                                // again.
                                if (totalBytes == -1)
                                {
                                    _ = Delay(500).ContinueWith(t => Disconnect(true));
                                    return;
                                }
                                else if (totalBytes == 0)
                                {
                                    _ = Delay(500).ContinueWith(t => Disconnect(true));
                                    return;
                                }
                            }

                            // This completion step runs after every chunk. Once readSize reaches
                            // fileLength, it closes the file, looks up the channel again with the
                            // latest function key and type code, and forwards the message unless a
                            // branch already did. It then resets the message state and zeroes the
                            // buffer.
                            if (readSize >= fileLength)
                            {
                                if (fileStream != null)
                                {
                                    fileStream.Close();
                                    fileStream = null;
                                }

                                channel = FindChannel(function, typeData);
                                if (channel != null && !isAlreadyWriteData)
                                {
                                    channel.TransmitData(realDocName, content, fileName);
                                }
                                isAlreadyWriteData = false;
                                fileName = "";

                                Array.Clear(data, 0, data.Length);
                                content = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A parse or read failure tells the frame which function key and
                            // presentation name lost the connection, then leaves the loop. A
                            // ThreadAbortException also passes through this handler first, because
                            // the runtime rethrows it at the end of each catch block.
                            DrataBexEventLog.Fatal("ReadData" + ex);

                            NotifyDisconnect(function, presentationName);

                            DisconnectAfterFailedRead();
                            break;
                        }
                    }
                }
                catch (ThreadAbortException ex)
                {
                    // This handler is reached when an abort, rethrown from the inner handler,
                    // leaves the loop.
                    DrataBexEventLog.Fatal("TCPConnectedThread: AbortException e = " + ex);
                }
                catch (Exception ex)
                {
                    DrataBexEventLog.Fatal("ReadData" + ex);

                    NotifyDisconnect(function, presentationName);

                    DisconnectAfterFailedRead();
                }
                finally
                {
                    // Any half-written file is closed on every exit path, aborts included.
                    if (fileStream != null)
                    {
                        fileStream.Close();
                        fileStream = null;
                    }
                }
            }
        }

        /// <summary>
        /// Synchronized locks on this instance, the same lock that Disconnect takes and that
        /// DisconnectAfterFailedRead tries. Channels are woken first. The listener is stopped
        /// before the accept thread is aborted, and the socket is closed before the connected
        /// thread is aborted, so a blocked AcceptSocket or Receive also fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void ResetNetworkState()
        {
            DrataBexEventLog.Info("ResetNetworkState: ..");

            WakeUpChannelAll();
            
            try
            {
                if (mTCPAcceptThread != null)
                {
                    if (mListener != null)
                    {
                        try
                        {
                            mListener.Stop();
                        }
                        catch
                        {
                            DrataBexEventLog.Fatal("ResetNetworkState: _listener stop is invalid arguments..");
                        }
                    }
                    mTCPAcceptThread.Abort();
                    mTCPAcceptThread = null;
                }
                if (mTCPConnectedThread != null)
                {
                    if (mSocket != null)
                    {
                        mSocket.Close();
                        mSocket.Dispose();
                        mSocket = null;
                    }

                    if (mListener != null)
                    {
                        try
                        {
                            mListener.Stop();
                        }
                        catch
                        {
                            DrataBexEventLog.Fatal("ResetNetworkState: _listener stop is invalid arguments..");
                        }
                    }

                    mTCPConnectedThread.Abort();
                    mTCPConnectedThread = null;
                }
                StopTimer();
            }
            catch (Exception ex)
            {
                DrataBexEventLog.Fatal("ResetNetworkState: e = " + ex);
            }

            // Init is scheduled one second later even if the teardown threw. Unlike Disconnect, no
            // Disconnecting status is posted and mListener is not cleared; Init simply replaces
            // it.
            _ = Delay(1000).ContinueWith(t => Init());
        }

        // A failed read ends the connection and listens again, unless Exit, the idle watchdog or Initialize Connection
        // is tearing it down already: their Disconnect may be aborting this thread, so it never waits for the lock.
        private void DisconnectAfterFailedRead()
        {
            if (Monitor.TryEnter(this))
            {
                try
                {
                    Disconnect(true);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// This method closes the socket, stops and drops the listener, aborts both worker threads
        /// and stops the frame's timer. Errors during these steps are only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Disconnect(bool restart)
        {
            try
            {
                if (mSocket != null)
                {
                    mSocket.Close();
                    mSocket.Dispose();
                    mSocket = null;
                }

                if (mListener != null)
                {
                    try
                    {
                        mListener.Stop();
                    }
                    catch
                    {
                        DrataBexEventLog.Fatal("Diconnect: mListener stop is invalid arguments..");
                    }
                    mListener = null;
                }

                if (mTCPAcceptThread != null)
                {
                    mTCPAcceptThread.Abort();
                    mTCPAcceptThread = null;
                }

                // When this runs on the connected thread itself, through
                // DisconnectAfterFailedRead, that thread is not aborted. It leaves its loop on its
                // own, and the field keeps pointing at it.
                if (mTCPConnectedThread != null && mTCPConnectedThread != Thread.CurrentThread)
                {
                    mTCPConnectedThread.Abort();
                    mTCPConnectedThread = null;
                }
                StopTimer();
            }
            catch (Exception ex)
            {
                DrataBexEventLog.Fatal("Disconnect: e = " + ex);
            }
            // There is no restart when the caller asked for none, or when the current thread is
            // itself being aborted. Otherwise the Disconnecting status is posted, and Init runs
            // one second later on a pool task that does not hold this lock.
            if (!restart || (Thread.CurrentThread.ThreadState & ThreadState.AbortRequested) != 0)
                return;
            /* Update UI With the notify NetworkStatus */
            updateUI(ReceiveDataType.StatusNetwork, null, (int)SocketStatus.Disconnecting);
            NotifyNetworkStatusAll((int)SocketStatus.Disconnecting);

            if (restart)
            {
                _ = Delay(1000).ContinueWith(t => Init());
            }
        }

        private Task Delay(int milliseconds)
        {
            // The delay occupies a thread-pool thread for the whole sleep, and ContinueWith then
            // runs the follow-up action on the pool.
            return Task.Factory.StartNew(() => System.Threading.Thread.Sleep(milliseconds));
        }

        public void Dispose()
        {
            if (mSocket != null)
            {
                mSocket.Close();
                mSocket.Dispose();
                mSocket = null;
            }
            // After closing the socket, Disconnect(false) releases the listener and the threads
            // without scheduling Init.
            Disconnect(false);
        }

        public int GetStatus()
        {
            return 0;
        }

        public bool SendData(byte[] data)
        {
            // Data is sent on the current client socket. The result is false when there is no
            // connection, when data is null, or when Send throws.
            if (mSocket != null && data != null)
            {
                Console.WriteLine("\nSendData : " + data.ToString());
                try
                {
                    mSocket.Send(data);
                    return true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("\n" + ex.ToString());
                    DrataBexEventLog.Fatal("SendData: " + ex);
                }
            }
            return false;
        }

        private void WakeUpChannelAll()
        {
            // Each helper from here on forwards to the frame only when one was given, so a
            // TCPCommunicator without a frame changes no UI or channel state.
            if (mFrame != null)
                mFrame.WakeUpChannelAll();
        }

        private void updateUI(int type, string data, int state)
        {
            if (mFrame != null)
                mFrame.UpdateUI(type, data, state);
        }

        private void NotifyNetworkStatusAll(int status)
        {
            if (mFrame != null)
                mFrame.NotifyNetworkStatusAll(status);
        }

        private void NotifyNetworkStatusAll(String functionKey, int status)
        {
            if (mFrame != null)
                mFrame.NotifyNetworkStatusAll(functionKey, status);
        }

        private void NotifyDisconnect(String functionKey, String headerKey)
        {
            if (mFrame != null)
                mFrame.NotifyDisconnect(functionKey, headerKey);
        }

        private void NotifyNetworkStatusAllExcludeChannel(INetworkService channel, String functionKey, int status)
        {
            if (mFrame != null)
                mFrame.NotifyNetworkStatusAllExcludeChannel(channel, functionKey, status);
        }

        private void StartTimer()
        {
            if (mFrame != null)
                mFrame.StartTimer();
        }

        private void StopTimer()
        {
            if (mFrame != null)
                mFrame.StopTimer();
        }

        private void ResetTimer()
        {
            if (mFrame != null)
                mFrame.ResetTimer();
        }

        private INetworkService FindChannel(String function, int typeData)
        {
            // Without a frame this returns null, which ReadData treats as no matching channel.
            if (mFrame != null)
                return mFrame.FindChannel(function, typeData);
            return null;
        }

        string getUrlOfChannel(INetworkService channel)
        {
            if (mFrame != null)
                return mFrame.GetUrlOfChannel(channel);
            return null;
        }

        public void WriteData(String fk, String app, String str)
        {
            if (mFrame != null)
                mFrame.WriteData(fk, app, str);
        }
    }
}
