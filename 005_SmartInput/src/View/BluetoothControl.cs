/*
 * Handles the PC side of a transfer session with a phone: ReceiveMessage parses each incoming
 * header, switches on its message code and drives progress display, saving and UI updates. Each
 * received item arrives as a temporary file at savePath, which is moved into the configured save
 * folder and, when an office program has focus, pasted into it through the clipboard and simulated
 * keystrokes. Batch state (file counts, byte totals, average speed) is shared by ReceiveMessage,
 * the one-second timer and closeReceiveDlg, which resets it after the last file, on cancel and on
 * disconnect. A list-count message must come before a batch; without one, each transfer counts as
 * a single file. UI work is marshalled to the main window's dispatcher, and replies go out through
 * the HNetHostSender event.
 */
using System;
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


using System.IO;
using System.Timers;
using System.Windows.Media;
using FrameBase;

using TI = System.Windows.Shell.TaskbarItemInfo;
namespace SmartInput.View
{
    class BluetoothControl
    {
        /// <summary>
        /// Reply signature: a function key, always "HFK_SI" from SendData, and a payload that ends
        /// with TOKEN.
        /// </summary>
        public delegate void DrataBexSendToHost(string functionKey, string data);
        public event DrataBexSendToHost HNetHostSender;

        private MainFrame main;
        private string lastPastedExtension;
        private string deviceName;
        /// <summary>
        /// Files expected in the current batch; 1 means single-file mode until LISTCOUNT raises it,
        /// and closeReceiveDlg restores it.
        /// </summary>
        private int receiveTotalFile = 1;
        private int receiveFile = 0;
        /// <summary>
        /// Bytes received so far across the batch, including completedFilesBytes from finished
        /// files.
        /// </summary>
        private long receiveBytes = 0;

        private System.Windows.Forms.Timer timer;
        private long prevReceiveBytes = 0;
        private const int INTERVAL = 1000;
        /// <summary>
        /// TOKEN separates data fields and ends every reply; END separates header fields.
        /// </summary>
        private const string TOKEN = "&%=X-%&";
        private const string END = "&%=Z-%&";
        private const int STATUS_NONE = -1;
        private const int STATUS_WAIT = 0;
        private const int STATUS_CONNECT = 1;
        private const int STATUS_DISCONNECT = 2;
        private long totalBytes = 0;
        /// <summary>
        /// Tick counter for the running average, starting at 1 so the first tick divides by 1.
        /// </summary>
        private long count = 1;
        /// <summary>
        /// Remaining time as hh:mm:ss from the last tick that made progress; null until first
        /// computed.
        /// </summary>
        private string estimatedTime = null;

        /// <summary>
        /// Sum of the declared sizes of files already finished in this batch.
        /// </summary>
        private long completedFilesBytes = 0;
        long speedAvg = 0;
        private ReceiveProgressDlg receiveDlg;

        public BluetoothControl(MainFrame main)
        {
            this.main = main;
            InitTimer();
        }
                
        public void Dispose()
        {
            closeReceiveDlg();
            Utility.DeleteBinFile();
        }

        public void ReceiveStatus(int status)
        {
            updateConnectInfo(status);
        }

        private void SendData(string data)
        {
            Console.WriteLine("Send-> " + data);

            if (HNetHostSender != null)
            {
                HNetHostSender( "HFK_SI", data);
            }
        }

        /// <summary>
        /// Removes every existing subscriber before adding the handler, so repeated calls leave
        /// exactly one.
        /// </summary>
        public void SetHNetHostSenderHandler(DrataBexSendToHost handler)
        {
            if (HNetHostSender != null)
            {
                foreach (var i in HNetHostSender.GetInvocationList())
                {
                    HNetHostSender -= i as DrataBexSendToHost;
                }
            }

            HNetHostSender += handler;
        }

        /// <summary>
        /// The timer is created once; it starts when a progress dialog opens and stops in
        /// closeReceiveDlg.
        /// </summary>
        private void InitTimer()
        {
            if(timer == null)
            {
                timer = new System.Windows.Forms.Timer();
                timer.Interval = INTERVAL;
                timer.Tick += new EventHandler(timer_tick);
            }
        }

        /// <summary>
        /// Each tick, length is the bytes received since the previous tick and is folded into a
        /// running mean. Ticks of 3000 and then 1000 bytes give 3000, then (3000*1+1000)/2 = 2000
        /// bytes/s; 10000 bytes left then estimates 5 s, shown as "00:00:05". The estimate only
        /// changes on ticks that made progress while bytes remain.
        /// </summary>
        private void timer_tick(object sender, EventArgs e)
        {
            if (receiveBytes > 0)
            {
                long length = receiveBytes - prevReceiveBytes;
                prevReceiveBytes = receiveBytes;
                speedAvg = ((speedAvg * (count - 1)) + length) / count;
                if (length > 0 && totalBytes > receiveBytes)
                {
                    estimatedTime = TimeToText(TimeSpan.FromSeconds((totalBytes - receiveBytes) / speedAvg));
                }
                count++;
            }
        }

        /// <summary>
        /// Two digits each for hours, minutes and seconds; whole days are dropped.
        /// </summary>
        private string TimeToText(TimeSpan t)
        {
            return string.Format("{2:D2}:{1:D2}:{0:D2}", t.Seconds, t.Minutes, t.Hours);
        }

        /// <summary>
        /// The header is split on END: field 3 is the content type, 4 the message code, 5 the byte
        /// count and 6 the file name. For RECEIVE_DATA, data is the current file's received byte
        /// count as text; TEXT and FILE messages move the temporary file at savePath if it exists.
        /// </summary>
        public void ReceiveMessage(string header, string data, string savePath)
        {
            string[] splitHeader = null;
            string[] splitToken = new string[] { TOKEN };
            string[] splitEnd = new string[] { END };

            splitHeader = header.Split(splitEnd, StringSplitOptions.None);

            int io = Convert.ToInt32(splitHeader[4]);
            string result = null;
            string file = null;
            string rfile;
            string[] splitData = null;
            // splitData stays null for empty data; only LISTCOUNT reads it.
            if (data != null && !data.Equals(""))
            {
                splitData = data.Split(splitToken, StringSplitOptions.None);
            }

            switch (io)
            {
                //receive display first
                case Consts.SI_MSG_RECEIVE_DATA:
                    int receiveType = Convert.ToInt32(splitHeader[3]);
                    long byteNum = Convert.ToInt64(splitHeader[5]);
                    file = splitHeader[6];


                    // A dialog appears for any batch, or for a single file of at least
                    // MINIMUM_SIZE bytes: a lone 20,000-byte file gets none, a 50,000-byte file
                    // does.
                    if (receiveTotalFile != 1 || byteNum >= Consts.MINIMUM_SIZE)
                    {

                        if (receiveDlg == null)
                        {
                            string fileName = receiveType.Equals(Consts.SI_MSG_TEXT) ? "txt File" : Path.GetFileName(file);

                            // A single-file dialog is scaled in bytes, a batch dialog in file
                            // count.
                            receiveDlg = new ReceiveProgressDlg(receiveTotalFile == 1 ? byteNum : receiveTotalFile, deviceName, fileName);
                            receiveDlg.Topmost = true;
                            timer.Start();
                            receiveDlg.Show();
                        }

                        if (receiveDlg != null)
                        {
                            if (receiveType.Equals(Consts.SI_MSG_TEXT))
                            {
                                receiveDlg.UpdateFileName("txt File");
                            }
                            else
                            {
                                receiveDlg.UpdateFileName(Path.GetFileName(file));
                            }

                            receiveBytes = Convert.ToInt64(data) + completedFilesBytes;

                            if (receiveTotalFile == 1)
                            {
                                // In single-file mode the header's size becomes the total for the
                                // time estimate; batches keep the total sent with LISTCOUNT.
                                totalBytes = byteNum;
                                if (receiveBytes > 0)
                                {
                                    receiveDlg.UpdateProgress(receiveBytes, true, estimatedTime);
                                }
                                break;
                            }
                            else
                            {
                                receiveDlg.UpdateProgress(receiveFile, false, estimatedTime);
                            }
                        }
                    }
                    break;

                // enter command
                case Consts.SI_MSG_COMMAND_ENTER:
                    // Keystrokes go to whichever window has focus.
                    System.Windows.Forms.SendKeys.SendWait("{ENTER}");
                    break;

                // back command
                case Consts.SI_MSG_COMMAND_BACK:
                    System.Windows.Forms.SendKeys.SendWait("{BKSP}");
                    break;

                case Consts.SI_MSG_TEXT:
                case Consts.SI_MSG_FILE:
                    if (io.Equals(Consts.SI_MSG_TEXT))
                    { 
                        // Text items are named from their first five characters, with invalid
                        // file-name characters replaced by "_", outer whitespace and quotes
                        // removed and line breaks made spaces, then a local 14-digit timestamp and
                        // ".txt"; "Hi\nthere" becomes "Hi_th" plus the timestamp.
                        string txtFile = data.Substring(0, data.Length > 5 ? 5 : data.Length);
                        txtFile = string.Join("_", txtFile.Split(System.IO.Path.GetInvalidFileNameChars()));
                        txtFile = txtFile.Trim(Environment.NewLine.ToCharArray());
                        txtFile = txtFile.Trim('\n');
                        txtFile = txtFile.Trim('\t');
                        txtFile = txtFile.Trim(' ');
                        txtFile = txtFile.Replace("\"", "");
                        txtFile = txtFile.Replace(Environment.NewLine, " ").Replace('\n',' ').Replace('\r', ' ');
                        file = txtFile + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
                        rfile = Path.ChangeExtension(savePath, "txt");
                    }
                    else
                    {
                        file = splitHeader[6];
                        rfile = Path.ChangeExtension(savePath, Path.GetExtension(file));
                    }

                    if (File.Exists(rfile))
                    {
                        Random rand = new Random();
                        rfile = rand.Next() + rfile;
                    }


                    // The destination gets a (n) suffix if the name is taken, and the phone is
                    // told that this message code has completed.
                    if (File.Exists(savePath))
                    {
                        // move to app data
                        string dest = ConfigData.GetSavePath() + Path.GetFileName(file) ;
                        dest = Utility.getNextFileName(dest);
                        File.Move(savePath, dest);

                        result = dest;

                        // notify receive complete to the Phone
                        SendData(System.Convert.ToString(io) + TOKEN);
                    }

                    // Counted even when nothing was moved, so the batch can still reach its
                    // expected total.
                    receiveFile++;
                    completedFilesBytes += Convert.ToInt64(splitHeader[5]);
                    if(receiveTotalFile > 1)
                    {
                        receiveDlg.UpdateProgress(receiveFile, false, estimatedTime);
                    }

                    // After the last expected file the dialog closes and batch counters return to
                    // single-file defaults.
                    if (receiveFile == receiveTotalFile)
                    {
                        closeReceiveDlg();
                    }

                    // The list update and paste happen after the dialog has closed for the last
                    // file.
                    if(result != null)
                    {
                        main.updateList(result);
                        addItemUpdate(result);
                        result = null;
                    }
                    break;

                case Consts.SI_MSG_LISTCOUNT:
                    // data holds the file count and total bytes separated by TOKEN; the code is
                    // echoed back as acknowledgement.
                    receiveTotalFile = Convert.ToInt32(splitData[0]);
                    totalBytes = Convert.ToInt64(splitData[1]);
                    SendData(System.Convert.ToString(Consts.SI_MSG_LISTCOUNT) + TOKEN);
                    break;

                case Consts.SI_MSG_DEVICENAME:
                    deviceName = data;
                    updateDeviceInfo(deviceName);
                    break;

                case Consts.SI_MSG_SENDCANCEL:
                    closeReceiveDlg();
                    break;

            }
        }

        /// <summary>
        /// Returns batch state to single-file defaults; also runs when no dialog is open.
        /// </summary>
        public void closeReceiveDlg()
        {
            prevReceiveBytes = 0;
            completedFilesBytes = 0;
            speedAvg = 0;
            count = 1;
            timer.Stop();
            if(receiveDlg != null)
            {
                receiveDlg.Close();
                receiveDlg = null;
            }

            receiveFile = 0;
            receiveTotalFile = 1;
        }

        /// <summary>
        /// The disconnected state also clears device info and transfer state; the phone is then
        /// told, and the view shows the waiting state.
        /// </summary>
        public void Disconnect()
        {
            updateConnectInfo(STATUS_DISCONNECT);

            SendData(System.Convert.ToString(Consts.COMMON_MSG_STATUS_DISCONNECT) + TOKEN);

            updateConnectInfo(STATUS_WAIT);
        }

        private delegate void ShowMessage();
        private void showSaveMsg()
        {
            main.Dispatcher.Invoke(new ShowMessage(showCompleteMsg));
        }

        private void showCompleteMsg()
        {
            Hnc.Controls.MessageBox.Show(App.Instance.FrameEngine.ControlEngine, App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_SaveComplete"), App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_AppName"), Hnc.Controls.MessageBox.ButtonStyle.OK, Hnc.Controls.MessageBox.IconStyle.information);
        }

        private delegate void AddItem(string file);
        private void addItemUpdate(string file)
        {
            // Invoke blocks until the UI thread has finished addItem.
            main.Dispatcher.Invoke(new AddItem(addItem), file);
        }

        /// <summary>
        /// When an office program has focus, the file goes on the clipboard and is pasted with
        /// Ctrl+V. A non-text item after a text item gets Enter first, and every non-text item is
        /// followed by Enter, so pasted images and files are set off by line breaks.
        /// </summary>
        private void addItem(string file)
        {
            if(Utility.IsOfficeApp())
            {
                Utility.setClipboardData(file);
                String extension = Path.GetExtension(file);
                if (lastPastedExtension != null && !extension.Equals( ".txt" ) && lastPastedExtension.Equals( ".txt"))
                {
                    System.Windows.Forms.SendKeys.SendWait("\r");
                }
                System.Windows.Forms.SendKeys.SendWait("^v");
                if (!extension.Equals(".txt"))
                {
                    System.Windows.Forms.SendKeys.SendWait("\r");
                }
                lastPastedExtension = extension;
            }
        }
        
        /// <summary>
        /// Disables the disconnect button, clears the device name, resets transfer state and
        /// deletes leftover .bin files.
        /// </summary>
        private void updateDisconnect()
        {
            updateDisconnectBtn(false);
            updateDeviceInfo(null);
            closeReceiveDlg();
            Utility.DeleteBinFile();
        }

        private delegate void ShowMsg(int status);
        private void updateConnectInfo(int status)
        {
            main.Dispatcher.Invoke(new ShowMsg(showMsg), status);
        }

        /// <summary>
        /// Every known status, CONNECT included, also runs updateDisconnect; the connected text
        /// only appears once a device name arrives in showDeviceMsg.
        /// </summary>
        private void showMsg(int status)
        {
            switch(status)
            {
                case STATUS_DISCONNECT:
                    main.ConnectInfo.Content = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Disconnected");
                    main.ConnectInfo.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5a5a5a"));
                    updateDisconnect();
                    break;

                case STATUS_WAIT:
                case STATUS_CONNECT:
                    main.ConnectInfo.Content = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Wait");
                    main.ConnectInfo.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#09915c"));
                    updateDisconnect();
                    break;

                case STATUS_NONE:
                    main.ConnectInfo.Content = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_None");
                    main.ConnectInfo.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ff0000"));
                    updateDisconnect();
                    break;

                default:
                    break;
            }
        }

        private delegate void ShowDeviceMsg(string name);
        private void updateDeviceInfo(string name)
        {
            main.Dispatcher.Invoke(new ShowDeviceMsg(showDeviceMsg), name);
        }

        /// <summary>
        /// A non-null name shows the connected state and enables the disconnect button; null only
        /// clears the name label and leaves the status text.
        /// </summary>
        private void showDeviceMsg(string name)
        {
            if (name != null)
            {
                main.ConnectInfo.Content = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Connected");
                main.ConnectInfo.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4c73d5"));

                updateDisconnectBtn(true);
                main.ConnectDeviceName.Content = name;
            }
            else
            {
                main.ConnectDeviceName.Content = "";
            }
        }
                
        private delegate void UpdateBtn(bool isEnable);
        private void updateDisconnectBtn(bool isEnable)
        {
            // Invoke applies the button state on the UI thread before returning.
            main.Dispatcher.Invoke(new UpdateBtn(enableDisconnectBtn), isEnable);
        }

        private void enableDisconnectBtn(bool isEnable)
        {
            main.Disconnect.IsEnabled = isEnable;
        }
    }
}
