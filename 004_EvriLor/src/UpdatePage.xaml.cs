/*
 * Drives the update page as a chain of UI-thread handlers and thread-pool workers. Loading the
 * page lays out the controls and publishes them through static fields so static helpers can reach
 * them. It then reads the saved run state and queues GetADUri, which sets UpdateStep to queue the
 * first worker. Each worker waits on the shared resetEvent, calls the UpdateMain instance,
 * marshals UI changes through the dispatcher, and records the next step in CurrentUpdateStep and
 * UpdateStepSave. The string in Update_Button.Tag decides what the next click, real or simulated
 * by a worker, queues next.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Shell;
using Microsoft.Win32;

using EvriLor.Update;
using EvriLor.Update.UpdateControl;
using EvriLor.Update.UpdateControl.Util;


namespace EvriLor
{
    /// <summary>
    /// UpdatePage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UpdatePage : Page
    {
        private bool m_onRequestRetryAbort;
        /// <summary>
        /// Set from the server information in GetADUri; this page stores it but reads only
        /// frontnotice afterwards.
        /// </summary>
        private Uri notice;
        private string frontnotice;

        /// <summary>
        /// Chosen by RunTypeInit from the saved server state, then read by Thread_UpdateInit to
        /// pick between a normal check, a rollback or a resume. It is set to None after a finished
        /// update, a finished rollback, or when IsLate finds no update.
        /// </summary>
        public enum RunType
        {
            Normal,
            Rollback_Stop,
            Rollback_Check,
            Abort,
            Download_Background,
            None
        };
        /// <summary>
        /// Static, so it carries over between page instances and worker threads; RunTypeInit
        /// overwrites it whenever it runs.
        /// </summary>
        public static RunType m_runType = RunType.Normal;

        /// <summary>
        /// Its member names double as the string values stored in Update_Button.Tag, so
        /// Update_Button_Click can match them by name.
        /// </summary>
        public enum UpdateStepEnum
        {
            None,
            UpdateInit,
            UpdateCheckReady,
            UpdateCheck,
            DoUpdateReady,
            DoUpdate,
            Finalize,
            Rollback,
            AbortReady,
            Abort,
            Done,
            Error
        };

        /// <summary>
        /// Usually assigned together with UpdateStepSave; the AbortReady click sets only this one,
        /// so the two differ while an abort is pending.
        /// </summary>
        public static UpdatePage.UpdateStepEnum CurrentUpdateStep = UpdateStepEnum.None;
        /// <summary>
        /// Write-only: assigning it does not store anything but calls SetPhase, which queues the
        /// worker for that step. Steps without a worker, such as UpdateCheckReady or Done, do
        /// nothing.
        /// </summary>
        public UpdatePage.UpdateStepEnum UpdateStep
        {
            set
            {
                SetPhase(value);
            }
        }
        /// <summary>
        /// Holds the last step reached before an abort request, because the AbortReady branch of
        /// the click handler changes CurrentUpdateStep but leaves this value alone.
        /// </summary>
        public static UpdatePage.UpdateStepEnum UpdateStepSave = UpdateStepEnum.None;

        /// <summary>
        /// Created unsignalled, so the first worker blocks until GetADUri finishes the protocol
        /// setup and calls Set. This page calls only Set and never Reset, so once it is signalled,
        /// later waits return at once.
        /// </summary>
        public static ManualResetEvent resetEvent = new ManualResetEvent(false);
        /// <summary>
        /// Created anew by Init on every page load and shared, as a static, by all workers and
        /// static helpers.
        /// </summary>
        public static UpdateMain m_updateServer;
        public static bool IsAlreadyAbortCheck = false; //이미 abort를 물어봤는지 체크, abort 확인중 창 닫을 경우 자동취소
        private int m_retryAbortMode = 1; //1면 IsReady 체크. 2면 Abort만 검사
        /// <summary>
        /// Made false after a finished update or rollback. While it is false, SetPhase sends an
        /// UpdateCheck request to Thread_UpdateInit, and Thread_UpdateInit re-runs RunTypeInit.
        /// </summary>
        public static bool IsFirstExecute = true; //다를 executable 다시 실행하지 않도록 설정
        public static bool IsUpdateCalled = false;  //업데이트 항목이 true 인 상태에서 시작하기 버튼 클릭 상태 구분
        public static bool IsUpdateRunFromNotice = false;

        //박스 형태로 clarify 정보가 있을 때 이미지 visible 여부
        public static string CheckImageVisible
        {
            set
            {
                SetCheckImage(value);
            }
        }

        /// <summary>
        /// Either accessor may be called from a worker thread: Dispatcher.Invoke runs the body on
        /// the UI thread and blocks until it returns, so the local tmp is filled before it is
        /// returned.
        /// </summary>
        public static double DownloadProgressValue
        {
            get
            {
                double tmp = -1;
                Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    tmp = DownloadProgressBar.Value;
                }));
                return tmp;
            }
            set
            {
                Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    DownloadProgressBar.Value = value;
                    int intValue;
                    // Convert.ToInt32 rounds to the nearest integer and sends halves to the even
                    // neighbour, so 42.5 shows as "42%" and 43.5 as "44%".
                    intValue = Convert.ToInt32(value);
                    DownloadProgressText.Text = intValue.ToString() + "%";
                }));
                return;
            }
        }


        /// <summary>
        /// Works like DownloadProgressValue, but here reading the value also rewrites the
        /// percentage text from the bar.
        /// </summary>
        public static double ApplyProgressValue
        {
            get
            {
                double tmp = -1;
                Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    tmp = ApplyProgressBar.Value;
                    int intValue;
                    intValue = Convert.ToInt32(tmp);
                    ApplyProgressText.Text = intValue.ToString() + "%";
                }));
                return tmp;
            }
            set
            {
                Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    ApplyProgressBar.Value = value;
                    int intValue;
                    intValue = Convert.ToInt32(value);
                    ApplyProgressText.Text = intValue.ToString() + "%";
                }));
                return;
            }
        }

        /// <summary>
        /// Filled by ResourceInit; until the page has loaded these are null, and the static
        /// progress properties and check-image helpers depend on them.
        /// </summary>
        public static ProgressBar DownloadProgressBar;
        public static TextBlock DownloadProgressText;
        public static ProgressBar ApplyProgressBar;
        public static TextBlock ApplyProgressText;
        public static ListBox UpdateListBox;

        public UpdatePage()
        {
            InitializeComponent();
            // Right-to-left layout is switched on only for this one exact culture tag.
            if (Properties.Resources.Culture.IetfLanguageTag == "ar-SA")
            {
                this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
        }

        /// <summary>
        /// Layout has to come first, because Init starts the worker chain that writes to the static
        /// controls which ResourceInit assigns.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ResourceInit();
            Init();
        }

        #region init
        /// <summary>
        /// Each UpdateLayout call forces a layout pass so that the ActualWidth, ActualHeight and
        /// TranslatePoint values read next match the text that was just assigned.
        /// </summary>
        private void ResourceInit()
        {
            UpdateList_Title_Text.Text = Properties.Resources.UpdatePage_UpdateList_Title;
            Download_Progress_Title.Text = Properties.Resources.UpdaePage_DownloadProgress_Title;
            Update_Progress_Title.Text = Properties.Resources.UpdaePage_UpdateProgress_Title;
            Updat_Button_Content.Text = Properties.Resources.Update_Button;
            UpdateList_State.Text = Properties.Resources.UpdatePage_Str_PageMessage_Check;
            UpdateList_State.Visibility = Visibility.Visible;

            this.UpdateLayout();
            // The list gets the height that is left over. This is the panel height minus each
            // fixed row's height and top margin, and minus the title row plus the first grid row's
            // height value.
            UpdateList.Height =
                Main_Panel.ActualHeight
                - (Update_Info1.ActualHeight + Update_Info1.Margin.Top)
                - (Update_Info2.ActualHeight + Update_Info2.Margin.Top)
                - (UpdateList_Title.ActualHeight + RowDef1.Height.Value)
                - (Download_Progress_Panel.ActualHeight + Download_Progress_Panel.Margin.Top)
                - (Update_Progress_Panel.ActualHeight + Update_Progress_Panel.Margin.Top)
                - (Update_Button_Panel.ActualHeight + Update_Button_Panel.Margin.Top)
               ;
            this.UpdateLayout();

            double moveTextblockSize;

            // The two progress rows are aligned to the wider title. For example, with a download
            // title 120 wide and an update title 90 wide, the update title is set to 120, the
            // difference is 30, and both bars take the panel width minus 120 minus the bar's left
            // margin.
            if (Download_Progress_Title.ActualWidth >= Update_Progress_Title.ActualWidth)
            {
                // This difference is needed because the position of the narrower row's bar is read
                // before the final UpdateLayout, while it still sits behind the old, shorter
                // title.
                moveTextblockSize = Download_Progress_Title.ActualWidth - Update_Progress_Title.ActualWidth;

                Update_Progress_Title.Width = Download_Progress_Title.ActualWidth;
                Download_Progress.Width = Main_Panel.ActualWidth - Download_Progress_Title.ActualWidth - Download_Progress.Margin.Left;
                Update_Progress.Width = Download_Progress.Width;
                Download_Progress_Text.Width = Download_Progress.Width;
                Point Download_Progress_TranslatePoint = Download_Progress.TranslatePoint(new Point(0, 0), Main_Panel);
                Download_Progress_Text.Margin = new Thickness(Download_Progress_TranslatePoint.X, Download_Progress_TranslatePoint.Y, 0, 0);
                Update_Progress_Text.Width = Update_Progress.Width;
                Point Update_Progress_TranslatePoint = Update_Progress.TranslatePoint(new Point(0,0), Main_Panel);
                // Each percentage text sits over its bar at the bar's origin in Main_Panel
                // coordinates. The narrower row adds moveTextblockSize to make up for the title
                // width that has not yet been laid out.
                Update_Progress_Text.Margin = new Thickness(Update_Progress_TranslatePoint.X + moveTextblockSize, Update_Progress_TranslatePoint.Y, 0, 0);          
            }
            else
            {
                // This is the mirror case, where the update title is the wider one: the same steps
                // are applied with the roles of the two rows swapped.
                moveTextblockSize = Update_Progress_Title.ActualWidth - Download_Progress_Title.ActualWidth;

                Download_Progress_Title.Width = Update_Progress_Title.ActualWidth;
                Update_Progress.Width = Main_Panel.ActualWidth - Update_Progress_Title.ActualWidth - Update_Progress.Margin.Left;
                Download_Progress.Width = Update_Progress.Width;
                Update_Progress_Text.Width = Update_Progress.Width;
                Point Update_Progress_TranslatePoint = Update_Progress.TranslatePoint(new Point(0,0), Main_Panel);
                Update_Progress_Text.Margin = new Thickness(Update_Progress_TranslatePoint.X, Update_Progress_TranslatePoint.Y, 0, 0);
                Download_Progress_Text.Width = Download_Progress.Width;
                Point Download_Progress_TranslatePoint = Download_Progress.TranslatePoint(new Point(0, 0), Main_Panel);
                Download_Progress_Text.Margin = new Thickness(Download_Progress_TranslatePoint.X + moveTextblockSize, Download_Progress_TranslatePoint.Y, 0, 0);            
            }
            this.UpdateLayout();

            // Publishes the page's controls in static fields so that static members and code
            // outside this page can update them without a page reference.
            DownloadProgressBar = Download_Progress;
            ApplyProgressBar = Update_Progress;
            DownloadProgressText = Download_Progress_Text;
            ApplyProgressText = Update_Progress_Text;
            UpdateListBox = this.UpdateList;
        }

        /// <summary>
        /// RunTypeInit needs the new UpdateMain instance. The server handshake runs on the thread
        /// pool so the UI is not blocked, and it releases resetEvent when done.
        /// </summary>
        private void Init()
        {
            m_updateServer = new UpdateMain();
            RunTypeInit();
            System.Threading.ThreadPool.QueueUserWorkItem(GetADUri);
        }

        /// <summary>
        /// Builds the list rows on the calling worker thread. Each update item adds one header row
        /// holding only the product name, followed by one row per shown product carrying its
        /// feature name, new version and update info.
        /// </summary>
        void CreateUpdateList()
        {
            UpdateLog.WriteLog(true, "DEBUG: Entering UpdatePage.CreateUpdateList()");
            // A list that is already bound is kept. Thread_DoUpdate and Thread_Rollback clear
            // ItemsSource so that the next check can rebuild it.
            if (UpdateListBox.ItemsSource != null)
            {
                UpdateLog.WriteLog(true, "DEBUG: Leaving UpdatePage.CreateUpdateList() ListBox != null");
                return;
            }
            List<UpdateListItem> items = new List<UpdateListItem>();
            ArrayList arrayList = m_updateServer.GetUpdateList();
            foreach (UpdateItem item in arrayList)
            {
                Update.UpdateControl.Filter.ProductListBase fileProductListBase = item.GetFilter().GetProductList();

                // The header row is added whenever the filter lists any products, even if
                // IsShowItem later hides every one of them.
                if (fileProductListBase.Count != 0)
                {
                    UpdateListItem mainitem = new UpdateListItem();
                    mainitem.Product = item.GetName();
                    items.Add(mainitem);
                }

                foreach (Update.UpdateControl.Filter.Delta.DeltaProductItem product in fileProductListBase)
                {
                    if (product.IsShowItem() == false)
                        continue;
                    UpdateListItem subitem = new UpdateListItem { Complete = 0.0, Feature = product.GetName(), Version = product.GetNewVersion(), Descript = product.GetUpdateInfo() };
                    // m_Name holds the product name, and SetCheckImage matches rows against it.
                    subitem.m_Name = product.GetProductName();
                    items.Add(subitem);
                }
            }
            // Only the finished list is handed to the UI thread, so the ListBox never sees a
            // half-filled collection.
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                UpdateListBox.ItemsSource = items;
                UpdateList_State.Visibility = Visibility.Hidden;
            }));
            UpdateLog.WriteLog(true, "DEBUG: Leaving UpdatePage.CreateUpdateList()");
        }
        //Update or Abort중 프로그램 닫고 재실행 시 목록 표시하는 함수
        void GetUpdateListInfo()
        {
            UpdateLog.WriteLog(true, "DEBUG: Entering UpdatePage.GetUpdateListInfo()");
            // Returns early when the list is already bound, so it never replaces rows built by
            // CreateUpdateList.
            if (UpdateListBox.ItemsSource != null)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.GetUpdateListInfo() ListBox is Null");
                return;
            }

            string rootPath = Update.UpdateControl.Util.Path.GetDownloadTempPath();
            ArrayList oldlist = m_updateServer.GetOldProductList();
            List<UpdateListItem> items = new List<UpdateListItem>();

            foreach (string product in oldlist)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.GetUpdateListInfo() : " + product);
                // Each entry is split on ';' into name, version, patch version and encoding key.
                // An entry with fewer than four fields throws IndexOutOfRangeException. For
                // example, "Foo;1.0;3;K" gives the version string "1.0;3" and the package path
                // rootPath\Foo\Foo.cab.
                string name = product.Split(';')[0];
                string ver = product.Split(';')[1];
                string patchver = product.Split(';')[2];
                string instver = ver + ";" + patchver;
                string encodingKey = product.Split(';')[3];
                string cabFullpath = rootPath + "\\" + name + "\\" + name + ".cab";

                // Products whose downloaded .cab is missing from the temp folder are skipped
                // without adding any row.
                if (File.Exists(cabFullpath))
                {
                    string previewPackage = null, previewProductName = null, previewVersion = null;
                    ArrayList updateItemArray = new ArrayList();

                    // A product is listed only when it has an encoding key. The package's preview
                    // version must also equal the installed "version;patch" string, and both
                    // preview names must be non-empty. This stops rows from a package left over
                    // from another version.
                    if (encodingKey != string.Empty)
                    {
                        m_updateServer.UpdateListInfo(cabFullpath, encodingKey, ref previewPackage, ref previewProductName, ref previewVersion);
                        if (previewVersion == instver && previewPackage != string.Empty && previewProductName != string.Empty)
                        {
                            m_updateServer.UpdateListInfo(cabFullpath, encodingKey, previewProductName, ref updateItemArray);
                            if (updateItemArray.Count != 0)
                            {
                                items.Add(new UpdateListItem { Product = previewPackage});

                                foreach (string item in updateItemArray)
                                {
                                    // Each feature entry is a "feature;version;description"
                                    // string, split the same way as the product entries.
                                    items.Add(new UpdateListItem { Complete = 0.0, Feature = item.Split(';')[0], Version = item.Split(';')[1], Descript = item.Split(';')[2] });
                                }
                            }
                        }
                    }
                }
            }

            // If no product qualifies, the status text stays visible rather than showing an empty
            // list.
            if (items.Count != 0)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.GetUpdateListInfo() items.Count != 0");

                Application.Current.Dispatcher.Invoke((System.Action)(() =>
                {
                    UpdateListBox.ItemsSource = items;
                    UpdateList_State.Visibility = Visibility.Hidden;
                }));
            }
            UpdateLog.WriteLog(true, "DEBUG: Leaving UpdatePage.GetUpdateListInfo()");
        }

        /// <summary>
        /// Runs on the thread pool. The worker chain starts only after Protocol_Init succeeds. Both
        /// branches call Set, so no waiting worker stays blocked when initialisation fails.
        /// </summary>
        void GetADUri(object obj)
        {
            UpdateLog.WriteLog(true, "DEBUG: Entering UpdatePage.GetADUri()");
            UpdateServerResult result = m_updateServer.Protocol_Init();
            if (result == UpdateServerResult.OK)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.GetADUri() -> Protocol_Init() Success");
                m_updateServer.GetADUri();

                notice = m_updateServer.GetInformation().GetFrontNotice();
                frontnotice = m_updateServer.GetInformation().GetFrontNoticeUrl();

                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    // The notice page is loaded only when the server supplied a non-empty URL.
                    if (frontnotice != null && frontnotice != "")
                    {
                        webBrowser.Navigate(frontnotice);
                    }
                }));

                // Assigning UpdateStep queues Thread_UpdateInit. That worker waits on resetEvent,
                // which is set two lines later, so the queued worker starts only after the close
                // button has been enabled.
                UpdateStepEnum updateStep = UpdateStepEnum.UpdateInit;
                UpdateStepSave = updateStep;
                CurrentUpdateStep = updateStep;
                UpdateStep = updateStep;
                Application.Current.Dispatcher.Invoke((Action)(() => MainWindow.MainCloseButton.IsEnabled = true));
                resetEvent.Set();
            }
            else
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.GetADUri() -> Protocol_Init() Failed");
                // On failure no step is set, so no worker is queued, and only the translated error
                // text is shown.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    UpdateList_State.Visibility = Visibility.Visible;
                    UpdateList_State.Text = 
                    PageUtil.ErrorCodeToMessage(result);
                }));
                resetEvent.Set();
            }
            UpdateLog.WriteLog(true, "DEBUG: Leaving UpdatePage.GetADUri()");
        }

        /// <summary>
        /// Reads four persisted flags from the server and picks a run type in a fixed priority
        /// order: rollback-stop, then abnormal stop, then abort, then background download, then
        /// normal. The first flag that is true decides.
        /// </summary>
        void RunTypeInit()
        {
            UpdateLog.WriteLog(true, "DEBUG: Entering UpdatePage.RunTypeInit()");
            m_runType = RunType.Normal;
            IsAlreadyAbortCheck = false;

            bool abnormalStop = m_updateServer.IsAbnormalStopped();
            bool rollbackStop = m_updateServer.IsRollbackStatus();
            bool abort = m_updateServer.IsAbortUpdate();
            bool downloadBackground = m_updateServer.IsDownload_Background();

            UpdateLog.WriteLog(true, String.Format("Window_Loaded(): abort: {0} abnormalStop: {1}  rollbackstop : {2} download_background : {3} ", abort.ToString(), abnormalStop.ToString(), rollbackStop.ToString(), downloadBackground.ToString()));

            // Both rollback cases also turn on always-rollback mode in the server before
            // Thread_UpdateInit queues the rollback worker.
            if (rollbackStop == true)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.RunTypeInit() rollbackStop = true");
                m_runType = RunType.Rollback_Stop;
                m_updateServer.SetAlwaysRollbackMode(true);
            }
            else if (abnormalStop == true)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.RunTypeInit() abnormalStop = true");
                m_runType = RunType.Rollback_Check;
                m_updateServer.SetAlwaysRollbackMode(true);
            }
            else if (abort == true)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.RunTypeInit() abort = true");

                m_runType = RunType.Abort;
            }
            else if (downloadBackground == true)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.RunTypeInit() download_background = true");

                m_runType = RunType.Normal;
            }
            else
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.RunTypeInit() normal");
                m_runType = RunType.Normal;
            }
            UpdateLog.WriteLog(true, "DEBUG: Leaving UpdatePage.RunTypeInit()");
        }
        #endregion init

        #region common
        /// <summary>
        /// Asks the server whether an update exists and, based on the answer, sets the status text
        /// and the button tag. No update leads to a re-check state, a server or packet error leads
        /// back to UpdateInit, and an available update with enough disk space leads to
        /// UpdateCheckReady.
        /// </summary>
        void IsLate()
        {
            UpdateLog.WriteLog(true, "DEBUG: Entering UpdatePage.IsLate()");
            UpdateServerResult result = m_updateServer.IsOccurUpdate();
            if (result == UpdateServerResult.Success_No_Update)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.IsLate()", UpdateServerResult.Success_No_Update);

                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    UpdateList_State.Text = Properties.Resources.UpdatePage_Str_PageMessage_NoUpdate;
                    MainWindow.IsUpdateLatest(true);
                    UpdateList_State.Visibility = Visibility.Visible;

                    Update_Button.Tag = UpdatePage.UpdateStepEnum.UpdateCheckReady.ToString();   // 업데이트 재검사 상태 
                    Update_Button.IsEnabled = true;
                }));

                // RunType.None makes a later Thread_UpdateInit skip all three branches, unless
                // RunTypeInit runs first and sets the type again.
                m_runType = RunType.None;
            }
            else if (result == UpdateServerResult.Error_Process_Packet00 || result == UpdateServerResult.Error_Unknown_Update_Server || result == UpdateServerResult.Error_Recevie_Packet)
            {
                // The three server and packet errors share one message, and the tag UpdateInit
                // makes the next click repeat the whole init step.
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.IsLate()", UpdateServerResult.Error_Process_Packet00);

                Application.Current.Dispatcher.Invoke((
               Action)(() =>
               {
                   UpdateList_State.Text = Properties.Resources.UpdatePage_ResStr_Error_UnknownUpdateServer;
                   UpdateList_State.Visibility = Visibility.Visible;

                   Update_Button.Tag = UpdatePage.UpdateStepEnum.UpdateInit.ToString();   // 업데이트 재검사 상태 
                   Update_Button.IsEnabled = true;
                   Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Check;

               }));
            }
            else
            {
                // Free space is checked only against a default size in the download temp folder,
                // before any list of updates is known.
                CheckDiskSpace cd = new CheckDiskSpace();
                if (cd.IsDefaultSizeSpaceExist(Update.UpdateControl.Util.Path.GetDownloadTempPath()))
                {
                    UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.IsLate()", UpdateServerResult.OK);

                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        UpdateList_State.Text = Properties.Resources.UpdatePage_Str_PageMessage_UpdateExist;
                        MainWindow.IsUpdateLatest(false);
                        UpdateList_State.Visibility = Visibility.Visible;
                        Update_Button.Opacity = 1.0f;

                        Update_Button.IsEnabled = true;
                        Update_Button.Tag = UpdatePage.UpdateStepEnum.UpdateCheckReady.ToString();   // 업데이트 검사 상태    
                    }));

                    // The tag set above and this step both stand for "ready to check", so a click
                    // queues UpdateCheck.
                    UpdateStepEnum updateStep = UpdateStepEnum.UpdateCheckReady;
                    CurrentUpdateStep = updateStep;
                    UpdateStepSave = updateStep;
                    Application.Current.Dispatcher.Invoke((Action)(() => MainWindow.MainCloseButton.IsEnabled = true));

                    // 해당코드블럭 스코프가 중첩되어 조건분리
                    if (IsFirstExecute == false || IsUpdateCalled == true)
                    {
                        // Both flags are reset before the simulated click so it happens only once.
                        // Because IsFirstExecute is now true, SetPhase sends the UpdateCheck
                        // request to Thread_UpdateCheck rather than back to Thread_UpdateInit.
                        IsFirstExecute = true;
                        IsUpdateCalled = false;
                        UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.IsLate() IsFirstExecute = false");
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            Update_Button_Click(null, null);
                        }));
                    }
                }
                else
                {
                    UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.IsLate()", UpdateServerResult.Error_Not_Enough_Diskspace);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        UpdateList_State.Text = Properties.Resources.UpdatePage_ResStr_Message_NotEnoughDiskspace;
                        UpdateList_State.Visibility = Visibility.Visible;

                        Update_Button.Tag = UpdatePage.UpdateStepEnum.UpdateInit.ToString();   // 업데이트 재검사 상태 
                        Update_Button.IsEnabled = true;
                        Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Check;
                    }));
                }
            }
            UpdateLog.WriteLog(true, "DEBUG: Leaving UpdatePage.IsLate()");
        }

        /// <summary>
        /// Runs on the thread pool, queued by SetPhase for UpdateInit, or for UpdateCheck after a
        /// finished update or rollback. It picks between an update check, a rollback and a resume,
        /// and it calls Set on every branch it takes. Set is skipped only when the run type is
        /// None.
        /// </summary>
        void Thread_UpdateInit(object obj)
        {
            resetEvent.WaitOne();
            UpdateLog.WriteLog(true, "DEBUG: Entering UpdatePage.Thread_UpdateInit()");
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                UpdateList_State.Text = Properties.Resources.UpdatePage_Str_PageMessage_Check;
                UpdateList_State.Visibility = Visibility.Visible;
            }));

            // After a finished update or rollback the saved server state may have changed, so the
            // run type is read again before branching.
            if (IsFirstExecute == false)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateInit() IsFirstExecute = false");
                RunTypeInit();
            }

            // IsLate may itself click the button. That click queues Thread_UpdateCheck, which
            // waits for this Set, so the check starts only after this method's Set.
            if (m_runType == RunType.Normal)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateInit() m_runType = normal");
                IsLate();
                resetEvent.Set();
            }
            else if (m_runType == RunType.Rollback_Check || m_runType == RunType.Rollback_Stop)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateInit() m_runType = rollback_check or stop");
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    UpdateList_State.Text = Properties.Resources.UpdatePage_Update_State_Rollback;
                    UpdateList_State.Visibility = Visibility.Visible;
                    Update_Button.Opacity = 0.3f;
                    Update_Button.IsEnabled = false;
                    Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Cancel;
                    Update_Button.Tag = UpdatePage.UpdateStepEnum.Rollback.ToString();
                }));

                //rollback_check 나 rollback_stop는 업데이트가없을 수 없으니, IsOccurUpdate를 체크할필요가 없음

                UpdateStepEnum updateStep = UpdateStepEnum.Rollback;
                UpdateStepSave = updateStep;
                CurrentUpdateStep = updateStep;
                // Queues Thread_Rollback directly; there is no update check, and the close button
                // stays disabled while the rollback runs.
                UpdateStep = updateStep;
                Application.Current.Dispatcher.Invoke((Action)(() => MainWindow.MainCloseButton.IsEnabled = false));
                resetEvent.Set();
            }
            else if (m_runType == RunType.Abort || m_runType == RunType.Download_Background)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateInit() m_runType = " + m_runType.ToString());

                if (m_runType == RunType.Download_Background)
                {
                    // Only a background-download run writes the last update log into the download
                    // log before the resume check.
                    UpdateLog._WriteLastUpdateLogToDownload();
                }

                // Asks the server whether an interrupted update can continue. The four listed
                // errors show a dialog and fall back to a normal IsLate check. Any other result
                // that is not OK changes nothing on the page.
                UpdateServerResult result = m_updateServer.IsResumeDoUpdate();
                TraceUtil.OutLine("return ({0}) from m_updateServer.IsResumeDoUpdate()", result);

                switch (result)
                {
                    case UpdateServerResult.Error_No_Exit_Update_Target:
                    case UpdateServerResult.Error_Excute_IExplore:
                    case UpdateServerResult.Error_Not_Enough_Diskspace:
                    case UpdateServerResult.Error_Cannot_Create_Update_Engnie:
                        {
                            UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateInit() result = error");
                            MsgDialog(result);
                            IsLate();
                            break;
                        }
                }

                // On OK the page waits in UpdateCheckReady. The status asks the user to continue,
                // or says the update is ready for a background download, and the next click starts
                // a new check.
                if (result == UpdateServerResult.OK)
                {
                    UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateInit() result = ok");
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        if (m_runType == RunType.Download_Background)
                        {
                            UpdateList_State.Text = Properties.Resources.UpdatePage_ResStr_UpdateReady;
                            MainWindow.IsUpdateLatest(false);
                            UpdateList_State.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            UpdateList_State.Text = Properties.Resources.UpdatePage_Str_Question_ContinueUpdate;
                            MainWindow.IsUpdateLatest(false);
                            UpdateList_State.Visibility = Visibility.Visible;
                        }

                        Update_Button.Opacity = 1.0f;
                        Update_Button.IsEnabled = true;
                        Update_Button.Tag = UpdatePage.UpdateStepEnum.UpdateCheckReady.ToString();
                    }));


                    UpdateStepEnum updateStep = UpdateStepEnum.UpdateCheckReady;
                    CurrentUpdateStep = updateStep;
                    UpdateStepSave = updateStep;

                    Application.Current.Dispatcher.Invoke((Action)(() => MainWindow.MainCloseButton.IsEnabled = true));
                }

                resetEvent.Set();
            }
            UpdateLog.WriteLog(true, "DEBUG: Leaving UpdatePage.Thread_UpdateInit()");
        }

        /// <summary>
        /// Runs on the thread pool, queued by SetPhase for UpdateCheck. It asks the server for the
        /// update list and sets the button for the next step. After releasing resetEvent it
        /// simulates a click, so a successful check moves straight into DoUpdate.
        /// </summary>
        void Thread_UpdateCheck(Object obj)
        {
            resetEvent.WaitOne();
            UpdateLog.WriteLog(true, "DEBUG: Entering UpdatePage.Thread_UpdateCheck()");
            UpdateStepEnum updateStep = UpdateStepEnum.UpdateCheck;
            UpdateStepSave = updateStep;
            CurrentUpdateStep = updateStep;
            // While the check runs, the button shows Cancel and its tag is AbortReady, so a click
            // only sets CurrentUpdateStep to Abort.
            Application.Current.Dispatcher.Invoke((Action)(() => MainWindow.MainCloseButton.IsEnabled = true));

            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                UpdateList_State.Text = Properties.Resources.UpdatePage_Str_PageMessage_Check;
                UpdateList_State.Visibility = Visibility.Visible;
                Update_Button.Opacity = 1.0f;
                Update_Button.IsEnabled = true;
                Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Cancel;
                Update_Button.Tag = UpdatePage.UpdateStepEnum.AbortReady.ToString();
            }));

            UpdateServerResult result = m_updateServer.Research();

            // OK and OK_Delay both build the list and arm DoUpdateReady.
            if (result == UpdateServerResult.OK || result == UpdateServerResult.OK_Delay)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateCheck() result = ok, ok_delay");
                CreateUpdateList();
                UpdateLog.WriteLog("Update check", result);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    MainWindow.IsUpdateLatest(false);
                    Update_Button.Opacity = 1.0f;
                    Update_Button.IsEnabled = true;
                    Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Start;
                    Update_Button.Tag = UpdatePage.UpdateStepEnum.DoUpdateReady.ToString();

                    // Already on the UI thread here, so the nested Dispatcher.Invoke inside the
                    // progress setters runs inline instead of deadlocking.
                    DownloadProgressValue = 0.0f;
                    ApplyProgressValue = 0.0f;
                }));
            }
            else if (result == UpdateServerResult.Success_No_Update)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateCheck() result = Success_no_update");
                UpdateLog.WriteLog("Update check", result);
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    UpdateList_State.Text = Properties.Resources.UpdatePage_Str_PageMessage_NoUpdate;
                    MainWindow.IsUpdateLatest(true);
                    UpdateList_State.Visibility = Visibility.Visible;

                    Update_Button.Opacity = 1.0f;
                    Update_Button.IsEnabled = true;
                    Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Check;
                    Update_Button.Tag = UpdatePage.UpdateStepEnum.UpdateCheckReady.ToString();   // 업데이트 재검사 상태 

                    updateStep = UpdateStepEnum.None;
                    UpdateStepSave = updateStep;
                    CurrentUpdateStep = updateStep;
                    MainWindow.MainCloseButton.IsEnabled = true;

                }));
            }
            else if (result == UpdateServerResult.OK_SelfUpdate || result == UpdateServerResult.OK_OnlySelfUpdate)
            {
                // A normal self-update and an update-only self-update show the same confirmation
                // dialog; only the flag given to SelfUpdate differs.
                bool isOnlySelfUpdate = false;

                if (result == UpdateServerResult.OK_SelfUpdate)
                {
                    UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateCheck() result = selfupdate");
                    UpdateLog.WriteLog("SelfUpdate", result);
                }
                else
                {
                    UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateCheck() result = onlyselfupdate");
                    UpdateLog.WriteLog("OnlySelfUpdate", result);
                    isOnlySelfUpdate = true;
                }

                if (MsgDialog(UpdateServerResult.OK_SelfUpdate) == NoticeMsgBox.ButtonType.OK)
                {
                    m_updateServer.SelfUpdate(isOnlySelfUpdate);
                    // After the self-update starts, this process ends at once, so none of the code
                    // after this branch runs.
                    Environment.Exit(0);
                }
                else
                {
                    UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateCheck() result = userabort");
                    UpdateLog.WriteLog("User Abort", result);

                    // Declining or aborting clears the server state, so the next check starts from
                    // nothing rather than from the cancelled result.
                    m_updateServer.Clear();

                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        UpdateList_State.Text = Properties.Resources.UpdatePage_Str_PageMessage_UpdateExist;
                        UpdateList_State.Visibility = Visibility.Visible;

                        Update_Button.Opacity = 1.0f;
                        Update_Button.IsEnabled = true;
                        Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Check;
                        // The enum value is stored instead of its name, but Update_Button_Click
                        // switches on Tag.ToString(), which gives the same name.
                        Update_Button.Tag = UpdatePage.UpdateStepEnum.UpdateCheckReady;

                        updateStep = UpdateStepEnum.None;
                        UpdateStepSave = updateStep;
                        CurrentUpdateStep = updateStep;
                        MainWindow.MainCloseButton.IsEnabled = true;
                    }));
                }
            }
            else if (result == UpdateServerResult.Error_UserAbort)
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateCheck() result = userabort");
                UpdateLog.WriteLog("User Abort", result);

                m_updateServer.Clear();

                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    UpdateList_State.Text = Properties.Resources.UpdatePage_Str_UpdateCancel;
                    UpdateList_State.Visibility = Visibility.Visible;
                    Update_Button.Opacity = 1.0f;
                    Update_Button.IsEnabled = true;
                    Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Check;
                    Update_Button.Tag = UpdatePage.UpdateStepEnum.UpdateCheckReady;

                    updateStep = UpdateStepEnum.None;
                    UpdateStepSave = updateStep;
                    CurrentUpdateStep = updateStep;
                    MainWindow.MainCloseButton.IsEnabled = true;
                }));
            }
            else
            {
                UpdateLog.WriteLog(true, "DEBUG: Process UpdatePage.Thread_UpdateCheck() result = error");
                UpdateLog.WriteLog("Update List error", result);

                // The error dialog blocks this worker until it is closed, and only then does the
                // status show the translated error.
                MsgDialog(result);

                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    UpdateList_State.Visibility = Visibility.Visible;
                    UpdateList_State.Text = PageUtil.ErrorCodeToMessage(result);
                    Update_Button.Opacity = 1.0f;
                    Update_Button.IsEnabled = true;
                    Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Check;
                    Update_Button.Tag = UpdatePage.UpdateStepEnum.UpdateCheckReady;
                }));
            }
            UpdateLog.WriteLog(true, "DEBUG: Leaving UpdatePage.Thread_UpdateCheck()");
            // The event is set before the simulated click, so the Thread_DoUpdate that the click
            // queues does not have to wait for anything else from this worker.
            resetEvent.Set();

            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                if (result == UpdateServerResult.OK || result == UpdateServerResult.OK_Delay)
                {
                Update_Button_Click(null, null);  // 자동 다운로드 및 적용 실행
                }
            }));
        }

        /// <summary>
        /// Runs on the thread pool, queued by the DoUpdateReady click. It starts the helper process
        /// and runs the update. Depending on the result it finishes and resets the page, hands over
        /// to a rollback, or leaves the page as it is.
        /// </summary>
        void Thread_DoUpdate(Object obj)
        {
            resetEvent.WaitOne();
            TraceUtil.OutLine("Start Thread_DoUpdate()");

            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                UpdateList_State.Visibility = Visibility.Hidden;
                Update_Button.Opacity = 1.0f;
                Update_Button.IsEnabled = true;
                Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Cancel;
                Update_Button.Tag = UpdatePage.UpdateStepEnum.AbortReady.ToString();
            }));

            // The helper executable runs alongside RunUpdate and is stopped again in the OK branch
            // by passing false.
            TalretecUpdateProcess(true);
            UpdateServerResult result = m_updateServer.RunUpdate();

            switch (result)
            {
                case UpdateServerResult.OK:
                    {
                        UpdateStepEnum updateStep = UpdateStepEnum.Done;
                        UpdateStepSave = updateStep;
                        CurrentUpdateStep = updateStep;
                        Application.Current.Dispatcher.Invoke((Action)(() => MainWindow.MainCloseButton.IsEnabled = true));
                        m_runType = RunType.None;

                        m_updateServer.Clear();

                        // Setting this to false makes the next UpdateCheck request re-run
                        // UpdateInit and RunTypeInit, because the persisted state has changed.
                        IsFirstExecute = false;

                        TalretecUpdateProcess(false);
                        m_updateServer.ProcessStart();
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            UpdateList_State.Visibility = Visibility.Visible;
                            UpdateList_State.Text = Properties.Resources.UpdatePage_Str_PageMessage_SuccessUpdate;
                            MainWindow.IsUpdateLatest(true);
                            // Clearing ItemsSource lets CreateUpdateList build a new list on the
                            // next check, since it skips a list that is already bound.
                            UpdateListBox.ItemsSource = null;

                            DownloadProgressValue = 0.0f;
                            ApplyProgressValue = 0.0f;
                            Update_Button.Opacity = 1.0f;
                            Update_Button.IsEnabled = true;
                            Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Check;
                            Update_Button.Tag = UpdatePage.UpdateStepEnum.UpdateCheckReady.ToString();   // 업데이트 검사 상태 
                        }));

                        break;
                    }
                // A user abort goes straight into rollback. The tag None leaves the button
                // inactive until Thread_Rollback takes over.
                case UpdateServerResult.Error_UserAbort:
                    {
                        UpdateStepEnum updateStep = UpdateStepEnum.Rollback;
                        UpdateStepSave = updateStep;
                        CurrentUpdateStep = updateStep;
                        Application.Current.Dispatcher.Invoke((Action)(() => MainWindow.MainCloseButton.IsEnabled = false));

                        Application.Current.Dispatcher.Invoke((System.Action)(() =>
                        {
                            Update_Button.Tag = UpdatePage.UpdateStepEnum.None.ToString();
                        }));
                        // Thread_Rollback is queued before this method's final Set, but resetEvent
                        // is already signalled and this page never resets it, so its wait returns
                        // at once.
                        UpdateStep = UpdateStepEnum.Rollback;
                        break;
                    }
                // These three results change neither the step nor the UI, so the page keeps
                // showing Cancel with the AbortReady tag.
                case UpdateServerResult.OK_Terminate:
                case UpdateServerResult.OK_Download:
                case UpdateServerResult.NO_Complete:
                    {
                        break;
                    }
                // Any other result shows its error dialog on the UI thread and then rolls back,
                // the same way a user abort does.
                default:
                    {
                        UpdateStepEnum updateStep = UpdateStepEnum.Rollback;
                        UpdateStepSave = updateStep;
                        CurrentUpdateStep = updateStep;
                        Application.Current.Dispatcher.Invoke((Action)(() => MainWindow.MainCloseButton.IsEnabled = false));


                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            MsgDialog(result);
                        }));

                        UpdateStep = UpdateStepEnum.Rollback;
                        break;
                    }
            } // end of case
            TraceUtil.OutLine("after m_updateServer.RunUpdate() in Start Thread_DoUpdate()");
            resetEvent.Set();
        }

        /// <summary>
        /// Runs on the thread pool for the Rollback step, with the button disabled throughout. It
        /// calls DoRollback again after each of the two recoverable errors, and any other result
        /// ends the loop and resets the page.
        /// </summary>
        void Thread_Rollback(object obj)
        {
            resetEvent.WaitOne();

            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                UpdateList_State.Text = Properties.Resources.UpdatePage_Str_UpdateCancel;
                UpdateList_State.Visibility = Visibility.Hidden;
                Update_Button.Opacity = 0.3f;
                Update_Button.IsEnabled = false;
                Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Cancel;
                Update_Button.Tag = UpdatePage.UpdateStepEnum.Rollback.ToString();
                Update_Progress.IsEnabled = false;
            }));

            bool done = false;
            while (!done)
            {
                // For these two errors the NoAbort variants of the message are shown, and the loop
                // then tries again, so the rollback cannot be left half done from here.
                UpdateServerResult result = m_updateServer.DoRollback();
                switch (result)
                {
                    case UpdateServerResult.Error_No_Exit_Update_Target:
                        {
                            MsgDialog(UpdateServerResult.Error_No_Exit_Update_Target_NoAbort);
                            break;
                        }
                    case UpdateServerResult.Error_Excute_IExplore:
                        {
                            MsgDialog(UpdateServerResult.Error_Excute_IExplore_NoAbort);
                            break;
                        }
                    default:
                        {
                            done = true;
                            // As after a successful update, this sends the next check through
                            // RunTypeInit, and it also resets the abort question so it can be
                            // asked again.
                            IsFirstExecute = false;
                            IsAlreadyAbortCheck = false;
                            m_updateServer.Clear();

                            UpdateStepEnum updateStep = UpdateStepEnum.Done;
                            UpdateStepSave = updateStep;
                            CurrentUpdateStep = updateStep;
                            Application.Current.Dispatcher.Invoke((Action)(() => MainWindow.MainCloseButton.IsEnabled = true));
                            m_runType = RunType.None;
                            TalretecUpdateProcess(false);
                            m_updateServer.ProcessStart();
                            Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                UpdateList_State.Visibility = Visibility.Visible;
                                // Unlike a successful update, the page ends saying an update
                                // exists, with the tag set to run the check again.
                                UpdateList_State.Text = Properties.Resources.UpdatePage_Str_PageMessage_UpdateExist;
                                MainWindow.IsUpdateLatest(false);
                                UpdateListBox.ItemsSource = null;

                                DownloadProgressValue = 0.0f;
                                ApplyProgressValue = 0.0f;
                                Update_Button.Opacity = 1.0f;
                                Update_Button.IsEnabled = true;
                                Updat_Button_Content.Text = Properties.Resources.UpdatePage_UpdateButton_Check;
                                Update_Button.Tag = UpdatePage.UpdateStepEnum.UpdateCheckReady.ToString();   // 업데이트 검사 상태 
                            }));
                            break;
                        }
                }
            }
            resetEvent.Set();
        }
        #endregion common

        #region event

        /// <summary>
        /// Maps a step to its worker. Every worker starts by waiting on resetEvent, so the order in
        /// which they run depends on that event as well as on queue order.
        /// </summary>
        void SetPhase(UpdatePage.UpdateStepEnum phase)
        {
            switch (phase)
            {
                case UpdatePage.UpdateStepEnum.UpdateInit:
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Thread_UpdateInit));
                        break;
                    }
                case UpdatePage.UpdateStepEnum.UpdateCheck:
                    {
                        // After a finished update or rollback, a check request re-runs init. Init
                        // calls RunTypeInit and then IsLate, and IsLate may click again to reach
                        // Thread_UpdateCheck.
                        if (IsFirstExecute == false)//이전실행파일
                        {
                            //UpdateCheck단계지만 앞선 UpdateInit만 실행한다
                            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Thread_UpdateInit));
                        }
                        else
                        {
                            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Thread_UpdateCheck));
                        }
                        break;
                    }
                case UpdatePage.UpdateStepEnum.DoUpdate:
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Thread_DoUpdate));
                        break;
                    }
                case UpdatePage.UpdateStepEnum.Rollback:
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(Thread_Rollback));
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Marks as complete each row whose m_Name equals the given name. Header rows built here
        /// get no m_Name, so only product rows can match.
        /// </summary>
        public static void SetCheckImage(string name)
        {
            ItemCollection items = UpdateListBox.Items;

            foreach (UpdateListItem item in items)
            {
                if (item.m_Name == name)
                {
                    item.Complete = 1.0;
                }
            }
        }

        /// <summary>
        /// Resets only rows at exactly 1.0, which is the only non-zero value this page assigns to
        /// Complete.
        /// </summary>
        public static void SetUnCheckImage()
        {
            ItemCollection items = UpdateListBox.Items;

            foreach (UpdateListItem item in items)
            {
                if (item.Complete == 1.0)
                {
                    item.Complete = 0.0;
                }
            }
        }

        /// <summary>
        /// With true it launches the helper executable from the application folder with the
        /// /StartFromUpdate argument and ignores start failures. With false it stops every running
        /// instance found by that process name.
        /// </summary>
        void TalretecUpdateProcess(bool type)
        {
            string FullPath = AppDomain.CurrentDomain.BaseDirectory;
            FullPath += "TalretecUpdateProcess2020.exe";

            if (type)
            {
                Process proc = new Process();
                ProcessStartInfo procinfo = new ProcessStartInfo();
                procinfo.FileName = FullPath;
                procinfo.Arguments = "/StartFromUpdate";
                procinfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                procinfo.UseShellExecute = true;
                proc.StartInfo = procinfo;
                try
                {
                    proc.Start();
                }
                catch (Exception) { }
            }
            else
            {
                Process[] processCollection = System.Diagnostics.Process.GetProcessesByName("TalretecUpdateProcess2020");
                // Returns at once when no instance is running, so the kill loop runs only when
                // there is something to stop.
                if (processCollection.Length < 1) return;

                // Runs up to ten kill passes over the same process list. An exception in one pass
                // skips the rest of that pass, and the next pass tries the whole list again.
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        foreach (Process proc in processCollection)
                        {
                            proc.Kill();
                        }
                    }
                    catch (Exception) { }
                }
            }
        }
        #endregion event

        // 시작하기 버튼을 눌렀을 때.
        private void Update_Button_Click(object sender, RoutedEventArgs e)
        {
            // Tags hold step names as strings, whether an enum name or an enum value was stored,
            // because ToString gives the same text. Each case first sets the tag to "None" so a
            // second click falls to default until a worker arms the button again.
            switch (Update_Button.Tag.ToString())
            {
                case "DoUpdateReady":
                    {
                        Update_Button.Tag = "None";   // 클릭 막기 설정
                        UpdateStepEnum updateStep = UpdateStepEnum.DoUpdate;
                        UpdateStepSave = updateStep;
                        CurrentUpdateStep = updateStep;
                        UpdateStep = updateStep;
                        Application.Current.Dispatcher.Invoke((Action)(() => MainWindow.MainCloseButton.IsEnabled = false));
                        break;
                    }
                case "UpdateCheckReady":
                    {
                        Update_Button.Tag = UpdatePage.UpdateStepEnum.None.ToString();   // 클릭 막기 설정
                        UpdateStepEnum updateStep = UpdateStepEnum.UpdateCheck;
                        UpdateStepSave = updateStep;
                        CurrentUpdateStep = updateStep;
                        UpdateStep = updateStep;
                        Application.Current.Dispatcher.Invoke((Action)(() => MainWindow.MainCloseButton.IsEnabled = true));
                        break;
                    }
                case "AbortReady":
                    {
                        // No worker is queued here; the only signal raised is the Abort value in
                        // CurrentUpdateStep, and UpdateStepSave keeps the step that was
                        // interrupted.
                        CurrentUpdateStep = UpdateStepEnum.Abort;
                        Application.Current.Dispatcher.Invoke((Action)(() => MainWindow.MainCloseButton.IsEnabled = false));
                        break;
                    }
                case "UpdateInit":
                    {
                        // Repeats the full init step after a server or disk-space error. This
                        // branch leaves the close button as it was.
                        Update_Button.Tag = "None";   // 클릭 막기 설정
                        UpdateStepEnum updateStep = UpdateStepEnum.UpdateInit;
                        UpdateStepSave = updateStep;
                        CurrentUpdateStep = updateStep;
                        UpdateStep = updateStep;
                        break;
                    }
                default:
                    break;
            }
         }

        /// <summary>
        /// Builds and shows the modal dialog on the UI thread, blocking the calling worker until
        /// the user closes it. It returns the button the dialog reports as selected.
        /// </summary>
        public static NoticeMsgBox.ButtonType MsgDialog(UpdateServerResult result)
        {
            NoticeMsgBox MessageDialog = null;

            NoticeMsgBox.ButtonType selected = NoticeMsgBox.ButtonType.None;

            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                MessageDialog = new NoticeMsgBox(result);
                MessageDialog.ShowDialog();
                selected = MessageDialog.GetUserSelected();
            }));
            return selected;
        }

        /// <summary>
        /// Opens the update-info page in the configured browser. The URL comes from the first
        /// registry subkey whose name contains either of two product markers. Without a browser
        /// path or a URL nothing is started.
        /// </summary>
        private void TextBlock_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string FullPath = null;
            string BrowserPath = null;
            string Url = null;

            BrowserPath = Constants.GetBrowserPath();
            using (RegistryKey LocalMachine = GetTALRETECRegistryKey(""))
            {
                if (LocalMachine != null)
                {
                    // 한컴오피스를 지원하는 지 여부
                    string[] subKeyNames = LocalMachine.GetSubKeyNames();
                    foreach (var keyname in subKeyNames)
                    {
                        // Only the first matching subkey is read; the loop stops after it even if
                        // that key has no UpdateInfoUrl value.
                        if (keyname.Contains("HOffice_2020") || keyname.Contains("TFOffice_2020"))
                        {
                            using (RegistryKey productKey = LocalMachine.OpenSubKey(keyname))
                                Url = (string)productKey.GetValue("UpdateInfoUrl");
                            break;
                        }
                    }
                }
            }


            if (BrowserPath != "" && BrowserPath != null && Url != null)
            {
                Process proc = new Process();
                ProcessStartInfo procinfo = new ProcessStartInfo();
                procinfo.FileName = BrowserPath;
                procinfo.Arguments = Url;
                procinfo.WorkingDirectory = FullPath;
                procinfo.UseShellExecute = true;
                proc.StartInfo = procinfo;
                proc.Start();
            }
        }

        /// <summary>
        /// Looks under the update key first and then under its 32-bit registry view. It returns the
        /// first key that opens, or null when neither exists, and the caller must dispose the key
        /// it gets.
        /// </summary>
        public static RegistryKey GetTALRETECRegistryKey(string SubKey)
        {
            RegistryKey RegPath = null;

            // The key is opened with read-write subtree access, so the caller can write values as
            // well as read them.
            RegPath = Registry.LocalMachine.OpenSubKey(Constants.HKLM_UPDATE + "\\" + SubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (RegPath != null) return RegPath;

            RegPath = Registry.LocalMachine.OpenSubKey(Constants.HKLM_UPDATE_6432NODE + "\\" + SubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (RegPath != null) return RegPath;

            return RegPath;
        }
    }
}
