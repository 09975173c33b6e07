/*
 * Hosts a WPF shell window that starts hidden, shows an update page, and passes navigation to
 * another process through a named shared-memory block. While the window is hidden, a dispatcher
 * timer polls that block. A message can move and reveal the window, or ask for a Start-menu
 * shortcut; the timer also ends the app when a named companion process is gone. Menu handlers
 * either switch the local frames or write a command into shared memory and hide the window again.
 * The closing paths stop an update helper process and start a Windows service through sc.exe, and
 * three handlers append unhandled exceptions to log files.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WshShellAPI = IWshRuntimeLibrary;

namespace EvriLor
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Relative page URIs built in Window_Loaded; Window_Loaded assigns UpdatePageUri to
        /// Update_Frame when the update menu entry is visible.
        /// </summary>
        private Uri HomePageUri;
        private Uri ActivityPageUri;
        private Uri DownloadCenterPageUri;
        private Uri UpdatePageUri;
        /// <summary>
        /// Name of the frame currently shown, "Update" or "Download"; the two tab handlers compare
        /// against it, so a click on the tab already active does nothing.
        /// </summary>
        private string MenuState = "Update";
        /// <summary>
        /// Static handles to controls of this window, filled in by the constructor and
        /// Window_Loaded so that the static IsUpdateLatest and the shared-memory handlers can reach
        /// them; they are null until then.
        /// </summary>
        public static TextBlock Menu_UpdateText;
        public static Image Menu_UpdateImage;
        public static Window TempWindow;
        public static Button MainCloseButton;
        /// <summary>
        /// Wrapper around the shared block used to talk to the other process; it is opened by name
        /// on every send or poll and disposed in StudioWindow_Closing.
        /// </summary>
        private SharedMemoryHelper SharedMemory = new SharedMemoryHelper();
        /// <summary>
        /// Polls shared memory while the window is hidden; started in the constructor and after
        /// each hand-off, stopped when a message reveals the window.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer MyTimer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Visibility the window takes at construction; it always returns Hidden, so the window
        /// starts invisible and waits for a shared-memory message.
        /// </summary>
        public static System.Windows.Visibility IsDebug
        {
            get
            {
                return System.Windows.Visibility.Hidden;
            }
        }
        
        public MainWindow()
        {
            this.InitializeComponent();
            this.Visibility = IsDebug;
            //App 이 이미 실행 중인지를 확인
            System.Diagnostics.Process[] p = System.Diagnostics.Process.GetProcesses(); // 시스템에서 실행중인 모든 응용 프로그램을 배열로 반환
            // Counts processes carrying this app's name: the first match is taken as the current
            // instance, and any further match calls Shutdown. Shutdown only requests the end, so
            // the rest of the constructor still runs.
            bool firstInstance = true;
            foreach (System.Diagnostics.Process it in p) //p프로세스 배열에 it를 foreach문으로 
            {
                if (it.ProcessName == "EvriLor")
                {
                    if (firstInstance == true)//처음실행
                    {
                        firstInstance = false;
                    }
                    //마지막 중복 실행
                    else//두번째부터는//중복실행했을 때
                    {
                        //프로그램 종료
                        System.Windows.Application.Current.Shutdown();
                    }
                }
            }

            // For the Arabic (Saudi Arabia) culture the whole window is mirrored, and a
            // right-to-left variant of the icon replaces the normal one.
            if (Properties.Resources.Culture.IetfLanguageTag == "ar-SA")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
                this.Icon.Visibility = System.Windows.Visibility.Hidden;
                this.Icon_RTL.Visibility = System.Windows.Visibility.Visible;
            }
            
            // Both dispatcher events and the AppDomain event write to separate log files in the
            // application folder; none of the handlers marks the exception handled.
            this.Dispatcher.UnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(Dispatcher_UnhandledException);
            this.Dispatcher.UnhandledExceptionFilter += new System.Windows.Threading.DispatcherUnhandledExceptionFilterEventHandler(Dispatcher_UnhandledExceptionFilter);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // Title here is a text element of the window, not the Window.Title string, which is
            // why its Text is set.
            this.Title.Text = Properties.Resources.MainWindow_Title;
            MainMenu_Text.Text = Properties.Resources.MainWindow_MainMenu;
            ActivityMenu_Text.Text = Properties.Resources.MainWindow_ActivityMenu;
            DownloadMenu_Text.Text = Properties.Resources.MainWindow_DownloadMenu;
            UpdateMenu_Text.Text = Properties.Resources.MainWindow_UpdateMenu;
            // Publishes the close button and the element named StudioWindow through static fields;
            // MainWindow.TempWindow is later used to read and set the window position.
            MainCloseButton = Close_Button;
            TempWindow = StudioWindow;
            // The TimeSpan(long) constructor counts 100-nanosecond ticks, so this interval is 100
            // ticks, i.e. 10 microseconds.
            MyTimer.Interval = new TimeSpan(100);
            MyTimer.Tick += new EventHandler(MyTimer_Tick);
            // Always true here because of IsDebug, so polling begins right away.
            if (this.Visibility == System.Windows.Visibility.Hidden)
            {
                MyTimer.Start();
            }

            Constants.SetResource();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HomePageUri = new Uri("HomePage.xaml", UriKind.Relative);
            ActivityPageUri = new Uri("ActivityPage.xaml", UriKind.Relative);
            DownloadCenterPageUri = new Uri("DownloadCenterPage.xaml", UriKind.Relative);
            UpdatePageUri = new Uri("UpdatePage.xaml", UriKind.Relative);
            Menu_UpdateText = UpdateMenu_Text;
            Menu_UpdateImage = UpdateImage;
            // The update page is loaded only when its menu entry is visible, but the Update tab is
            // marked "On" and shown either way, matching the initial MenuState.
            if (UpdateMenu.Visibility == System.Windows.Visibility.Visible)
            {
                Update_Frame.Source = UpdatePageUri;
            }
            UpdateMenu.Tag = "On";
            this.SetUpdateMenu(true);
            this.MenuState = "Update";
            // A "/update" argument anywhere on the command line is passed on to UpdatePage through
            // its static flag; any other launch clears that flag.
            if (Environment.GetCommandLineArgs().Contains("/update"))
            {
                UpdatePage.IsUpdateCalled = true;
            }
            else
            {
                UpdatePage.IsUpdateCalled = false;
            }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
        }

        //Mouse Left Button Down Event (Window Top)
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove must be called while the left mouse button is pressed, which this event
            // guarantees.
            this.DragMove();
        }

        private void Close_Button_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Paints the button in its pressed colours before the work starts.
            var convert = new BrushConverter();
            Button tmpButton = (Button)sender;
            tmpButton.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFC0CDEC");
            tmpButton.BorderBrush = (System.Windows.Media.Brush)convert.ConvertFrom("#FF90A5DC");
            // Kills the update helper first, then asks sc.exe to start the named service. Errors
            // while launching sc.exe are swallowed, so Exit is still reached.
            UpdateProcessClose();
            Process p1 = new Process();
            ProcessStartInfo info1 = new ProcessStartInfo();

            try
            {
                info1.FileName = System.Environment.SystemDirectory + "\\sc.exe";
                info1.Arguments = "start TalretecUpdateService_2020";
                info1.WindowStyle = ProcessWindowStyle.Hidden;
                info1.UseShellExecute = true;

                p1.StartInfo = info1;
                p1.Start();
                // WaitForExit(100) returns after at most 100 ms whether or not sc.exe has
                // finished; its result is ignored.
                p1.WaitForExit(100);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }

            // Environment.Exit ends the process immediately with exit code 0.
            System.Environment.Exit(0);
        }

        private void Minimized_Button_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            var convert = new BrushConverter();
            Button tmpButton = (Button)sender;
            tmpButton.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFC0CDEC");
            tmpButton.BorderBrush = (System.Windows.Media.Brush)convert.ConvertFrom("#FF90A5DC");
            this.WindowState = WindowState.Minimized;
        }

        private void MainMenu_Button_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // An update counts as running in the DoUpdate, Finalize, Rollback and Abort steps; in
            // those steps the user only gets a message box and nothing is handed off.
            bool IsUpdateRunning = false;
            if (UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.DoUpdate ||
                UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Finalize ||
                UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Rollback ||
                UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Abort)
            {
                // Dispatcher.Invoke runs the delegate synchronously, so IsUpdateRunning is already
                // set when the check below reads it; the dialog itself is modal.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    Window tmpWindow = new HomePageMsgBox("UpdateProcessRunning");
                    tmpWindow.ShowDialog();

                    IsUpdateRunning = true;
                });
            }
            
            if (IsUpdateRunning == false)
            {
                // Hand-off to the home view in the other process: kill the update helper, open the
                // block "HSSM" with size argument 2048, write the position, command and badge tag,
                // then wait.
                UpdateProcessClose();
                string Flag;
                // If the block cannot be opened, the click does nothing beyond having killed the
                // helper.
                if (SharedMemory.OpenSharedMemory("HSSM", 2048) == true)
                {
                    // Each field goes out as a tagged string, e.g. "Left:120" then "Top:80".
                    // "Latest:" carries the Tag of Menu_UpdateText, which IsUpdateLatest sets to
                    // "Update" or "None".
                    SharedMemory.WriteMemory("Left:" + MainWindow.TempWindow.Left.ToString());
                    SharedMemory.WriteMemory("Top:" + MainWindow.TempWindow.Top.ToString());
                    SharedMemory.WriteMemory("OpenHome");
                    SharedMemory.WriteMemory("Latest:" + MainWindow.Menu_UpdateText.Tag);
                    // Spins on the UI thread, re-reading the block until ReadMemory returns an
                    // empty string, with no sleep or timeout between reads.
                    do
                    {
                        Flag = SharedMemory.ReadMemory();
                    }
                    while (Flag != "");

                    // After a 50 ms pause the window hides and polling starts again if it had
                    // stopped, so MyTimer_Tick can pick up a later request to reopen the update
                    // view.
                    System.Threading.Thread.Sleep(50);
                    this.Visibility = System.Windows.Visibility.Hidden;
                    if (this.MyTimer.IsEnabled == false)
                    {
                        this.MyTimer.Start();
                    }
                }
            }
        }

        private void DownloadMenu_Button_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            if (this.MenuState != "Download")
            {
                // Switches to the download frame unless it is already active; the Tag on each of
                // the four menu buttons marks which one is on, and the other frames are hidden.
                DownloadMenu.Tag = "On";
                ActivityMenu.Tag = "Off";
                MainMenu.Tag = "Off";
                UpdateMenu.Tag = "Off";
                this.MenuState = "Download";
                SetDownloadMenu(true);
                SetMainMenu(false);
                SetActivityMenu(false);
                SetUpdateMenu(false);
            }
        }

        private void ActivityMenu_Button_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Same running-update gate and hand-off as the main-menu handler, except that the
            // command sent is "OpenActivity".
            bool IsUpdateRunning = false;
            if (UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.DoUpdate ||
                UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Finalize ||
                UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Rollback ||
                UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Abort)
            {
                System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    Window tmpWindow = new HomePageMsgBox("UpdateProcessRunning");
                    tmpWindow.ShowDialog();

                    IsUpdateRunning = true;
                });
            }
                 if (IsUpdateRunning == false)
                 {
                     UpdateProcessClose();
                     string Flag;
                     if (SharedMemory.OpenSharedMemory("HSSM", 2048) == true)
                     {
                         SharedMemory.WriteMemory("Left:" + MainWindow.TempWindow.Left.ToString());
                         SharedMemory.WriteMemory("Top:" + MainWindow.TempWindow.Top.ToString());
                         SharedMemory.WriteMemory("OpenActivity");
                         SharedMemory.WriteMemory("Latest:" + MainWindow.Menu_UpdateText.Tag);
                         do
                         {
                             Flag = SharedMemory.ReadMemory();
                         }
                         while (Flag != "");

                         System.Threading.Thread.Sleep(50);
                         this.Visibility = System.Windows.Visibility.Hidden;
                         if (this.MyTimer.IsEnabled == false)
                         {
                             this.MyTimer.Start();
                         }
                     }
                 }
        }

        private void UpdateMenu_Button_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Mirror of the download handler for the update frame. MyTimer_Tick calls this handler
            // with null arguments, which works because neither parameter is read.
            if (this.MenuState != "Update")
            {
                UpdateMenu.Tag = "On";
                ActivityMenu.Tag = "Off";
                DownloadMenu.Tag = "Off";
                MainMenu.Tag = "Off";
                this.MenuState = "Update";
                SetUpdateMenu(true);
                SetMainMenu(false);
                SetActivityMenu(false);
                SetDownloadMenu(false);
            }
        }

        /// <summary>
        /// Each SetXMenu shows or hides one frame. The main, activity and update variants also show
        /// DevineLine_3 when showing, and no variant hides it.
        /// </summary>
        private void SetMainMenu(bool State) // State : Visibility 상태
        {
            if (State == true)
            { // true 일 경우 가시성 => 표시됨
                this.Main_Frame.Visibility = System.Windows.Visibility.Visible;
                this.DevineLine_3.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {//false 일경우 가시성 => 표시되지 않음.
                this.Main_Frame.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void SetDownloadMenu(bool State)
        {
            if (State == true)
            {
                this.DownloadCenter_Frame.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.DownloadCenter_Frame.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void SetActivityMenu(bool State)
        {
            if (State == true)
            {
                this.Activity_Frame.Visibility = System.Windows.Visibility.Visible;
                this.DevineLine_3.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.Activity_Frame.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void SetUpdateMenu(bool State)
        {
            if (State == true)
            {
                this.Update_Frame.Visibility = System.Windows.Visibility.Visible;
                this.DevineLine_3.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.Update_Frame.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover state: recolours the button and, for the three title buttons identified by
            // Tag, swaps in the hover bitmap. Tag must be non-null because ToString is called on
            // it; any other tag only gets the colours.
            var convert = new BrushConverter();
            Button tmpButton = (Button)sender;
            tmpButton.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFE9EEFB");
            tmpButton.BorderBrush = (System.Windows.Media.Brush)convert.ConvertFrom("#FF90A5DC");
            switch (tmpButton.Tag.ToString())
            {
                case "Close":
                    {
                        ButtonImageChange(Properties.Resources.titlebutton_close_Hover, "Close");
                    }
                    break;

                case "Minimized":
                    {
                        ButtonImageChange(Properties.Resources.titlebutton_min_Hover, "Minimized");
                    }
                    break;
                case "Information":
                    {
                        ButtonImageChange(Properties.Resources.titlebutton_help_Hover, "Information");
                    }
                    break;
            }
        }

        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Reverts the hover look, using the same Tag lookup with the normal bitmaps.
            var convert = new BrushConverter();
            Button tmpButton = (Button)sender;
            tmpButton.Background = (System.Windows.Media.Brush)convert.ConvertFrom("#FFFAFAFA");
            tmpButton.BorderBrush = (System.Windows.Media.Brush)convert.ConvertFrom("#FFFAFAFA");
            switch (tmpButton.Tag.ToString())
            {
                case "Close":
                    {
                        ButtonImageChange(Properties.Resources.titlebutton_close, "Close");
                    }
                    break;

                case "Minimized":
                    {
                        ButtonImageChange(Properties.Resources.titlebutton_min, "Minimized");
                    }
                    break;
                case "Information":
                    {
                        ButtonImageChange(Properties.Resources.titlebutton_help, "Information");
                    }
                    break;
            }
        }

        private void Information_Button_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Opens the information dialog modally with this window as owner, so it stays above
            // this window and blocks its input until closed.
            Window tmpWindow = new Information();
            tmpWindow.Owner = this;
            tmpWindow.ShowDialog();
        }

        public static void IsUpdateLatest(bool latest)
        {
            // Takes the result of an update check: false shows the badge and tags the menu text
            // "Update"; true collapses the badge and tags it "None". Needs Window_Loaded to have
            // set the static handles first.
            if(latest == false)
            {
                Menu_UpdateText.Tag = "Update";
                Menu_UpdateImage.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                Menu_UpdateText.Tag = "None";
                Menu_UpdateImage.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Returns keyboard focus to this window after the change.
            TempWindow.Focus();
        }

        /// <summary>
        /// Frees a GDI object handle; here it releases the HBITMAP made by GetHbitmap.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        private void ButtonImageChange(System.Drawing.Bitmap ChangeImage, string Type)
        {
            // GetHbitmap creates a new GDI bitmap on every call, so each one is deleted after
            // conversion to avoid piling up handles on every hover.
            IntPtr bmpPt = ChangeImage.GetHbitmap();
            ImageSource imgSource =
               Imaging.CreateBitmapSourceFromHBitmap(
               bmpPt,
               IntPtr.Zero,
               Int32Rect.Empty,
               BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(bmpPt); // the image source keeps its own copy of the pixels
            // Type selects which title-button image receives the converted source; an unknown Type
            // converts the image but assigns it nowhere.
            switch (Type)
            {
                case "Close":
                    Close_Image.Source = imgSource;
                    break;
                case "Minimized":
                    Minimized_Image.Source = imgSource;
                    break;
                case "Information":
                    Information_Image.Source = imgSource;
                    break;
            }
        }

        private void StudioWindow_Activated(object sender, EventArgs e)
        {
            // On activation the title goes back to full opacity and the buttons are enabled again.
            // Close stays disabled during the four running update steps. IsActivated makes
            // repeated events do nothing.
            if (IsActivated == false && Title != null)
            {
                Title.Opacity = 1;
                Information_Button.IsEnabled = true;
                Minimized_Button.IsEnabled = true;
                if (UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.DoUpdate ||
                    UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Finalize ||
                    UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Rollback ||
                    UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Abort)
                {
                    Close_Button.IsEnabled = false;
                }
                else
                {
                    Close_Button.IsEnabled = true;
                }

                IsActivated = true;
            }
        }

        private void StudioWindow_Deactivated(object sender, EventArgs e)
        {
            // Dims the title to 0.3 opacity and disables all three title buttons while another
            // window is active.
            if (IsActivated == true && Title != null)
            {
                Title.Opacity = 0.3;
                Information_Button.IsEnabled = false;
                Minimized_Button.IsEnabled = false;
                Close_Button.IsEnabled = false;

                IsActivated = false;
            }
        }

        /// <summary>
        /// Last applied activation state, so Activated and Deactivated change the controls only on
        /// a real transition.
        /// </summary>
        bool IsActivated = false;
        void MyTimer_Tick(object sender, EventArgs e)
        {
            // Runs only while the window is hidden. Each tick opens the shared block, reads one
            // message and acts on how many ';'-separated fields it has. Then it checks for a
            // companion process.
            if (this.Visibility == System.Windows.Visibility.Hidden)
            {
                string Flag;
                string[] splitData;

                if (SharedMemory.OpenSharedMemory("HSSM", 2048) == true)
                {
                    Action action;
                    Flag = SharedMemory.ReadMemory();
                    // Three fields, e.g. "Left:120;Top:80;OpenUpdate", restore the position and
                    // reveal the update view. Two fields, e.g.
                    // "CreateStartMenuShortCut;SelectIndex:105", create a shortcut. Any other
                    // count leaves the message in memory.
                    splitData = Flag.Split(';');
                    if (splitData.Length == 3)
                    {
                        string Left;
                        string Top;
                        if (splitData[0].Contains("Left:"))
                        {
                            // Drops the five-character "Left:" prefix, so "Left:120" gives "120";
                            // Top strips four characters the same way. A field without its tag
                            // gives null, and that coordinate is left unchanged.
                            Left = splitData[0].Substring(5, splitData[0].Length - 5);
                        }
                        else
                        {
                            Left = null;
                        }

                        if (splitData[1].Contains("Top:"))
                        {
                            Top = splitData[1].Substring(4, splitData[1].Length - 4);
                        }
                        else
                        {
                            Top = null;
                        }

                        // A third field containing "OpenUpdate" sets the flag; without it the
                        // message is ignored and the block is not reset.
                        if (splitData[2].Contains("OpenUpdate"))
                        {
                            Flag = "OpenUpdate";
                        }
                        else if (splitData[2].Contains("OpenUpdateFromNotice"))
                        {
                            Flag = "OpenUpdateFromNotice";
                        }
                        else
                        {
                            Flag = null;
                        }

                        if (Flag != null)
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(action = delegate
                            {
                                if (Left != null)
                                {
                                    MainWindow.TempWindow.Left = Convert.ToDouble(Left);
                                }
                                if (Top != null)
                                {
                                    MainWindow.TempWindow.Top = Convert.ToDouble(Top);
                                }
                                this.UpdateLayout();
                            });

                            // Reveal the window, stop polling, force the update tab, then
                            // ResetMemory so the block no longer holds this message.
                            this.Visibility = System.Windows.Visibility.Visible;
                            if (this.MyTimer.IsEnabled == true)
                            {
                                this.MyTimer.Stop();
                            }

                            UpdateMenu_Button_MouseLeftButtonDown(null, null);
                            SharedMemory.ResetMemory();
                        }
                    }

                    else if (splitData.Length == 2)
                    {
                        if (splitData[0].Contains("CreateStartMenuShortCut"))
                        {
                            Flag = "CreateStartMenuShortCut";
                        }
                        else
                        {
                            Flag = null;
                        }
                        string SelectIndex;
                        if (splitData[1].Contains("SelectIndex:"))
                        {
                            // Strips the 12-character "SelectIndex:" prefix, so "SelectIndex:105"
                            // yields "105".
                            SelectIndex = splitData[1].Substring(12, splitData[1].Length - 12);
                        }
                        else
                        {
                            SelectIndex = null;
                        }

                        // The shortcut is built and the block reset only when both fields parse;
                        // an exception from CreateShortCut skips ResetMemory and leaves the
                        // message in place.
                        if (Flag != null && SelectIndex != null)
                        {
                            if (Flag == "CreateStartMenuShortCut")
                            {
                                CreateShortCut("StartMenu", SelectIndex);
                            }

                            SharedMemory.ResetMemory();
                        }
                    }
                }

                // Companion check on every hidden tick: if no process with the name in the literal
                // is running, the application shuts down.
                System.Diagnostics.Process[] p = System.Diagnostics.Process.GetProcesses();
                bool firstInstance = false;
                foreach (System.Diagnostics.Process it in p)
                {
                    if (it.ProcessName == "DramezaStudio")
                    {
                        firstInstance = true;
                        break;
                    }
                }

                if (firstInstance == false)
                {
                    System.Windows.Application.Current.Shutdown();
                }
            }
        }

        private void CreateShortCut(string ShortcutType, string SelectIndex)
        {
            // SelectIndex encodes table and position: 105 gives 105/100 = 1 (essential apps) and
            // 105 % 100 = 5 (entry 5); 203 picks tools entry 3. Other hundreds leave every name
            // null, and a non-numeric index makes Convert.ToInt32 throw.
            int Index = Convert.ToInt32(SelectIndex);

            string ExecutePath = null;
            string AppsPath = null;
            string ToolTip = null;
            string ShortCutName = null;
            string otherFileName = null;
            string IconPath = null;

            switch (Index / 100)
            {
                case 1:
                    AppsPath = Constants.EssentialAppsPath[Index % 100];
                    ToolTip = Constants.EssentialAppsToolTip[Index % 100];
                    ShortCutName = Constants.EssentialShortCutName[Index % 100];
                    break;
                case 2:
                    AppsPath = Constants.ToolsAppsPath[Index % 100];
                    ToolTip = Constants.ToolsAppsToolTip[Index % 100];
                    ShortCutName = Constants.ToolsShortCutName[Index % 100];
                    break;
            }

            // Resolves the target executable; for the apps that open in a browser, the target is
            // the browser path. The icon defaults to the target.
            GetExecutePath(AppsPath, ref ExecutePath);
            IconPath = ExecutePath;
            string CommonPrograms_Parent = Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms); //공용 프로그램 경로
            // Two candidate parent folders are tried: the first name if it exists under
            // CommonPrograms, otherwise the second name with its own search pattern.
            string StartMenuParent = "bribezo";
            
            string MakeFolderPath = System.IO.Path.Combine(CommonPrograms_Parent, StartMenuParent); // 공용프로그램 + bribezo 경로

            string[] Directorys = null;	
            string SearchPattern = "한컴오피스 2020";
            if (System.IO.Directory.Exists(MakeFolderPath) == false)
            {
                StartMenuParent = "Drameza";
                SearchPattern = "Drameza Office 2020";
                MakeFolderPath = System.IO.Path.Combine(CommonPrograms_Parent, StartMenuParent);
            }

            // GetDirectories returns full paths, and the loop keeps the last match; with no parent
            // folder or no match, the bare pattern becomes the subfolder name.
            Directorys = System.IO.Directory.Exists(MakeFolderPath) ? System.IO.Directory.GetDirectories(MakeFolderPath, SearchPattern + "*") : new string[0];

            foreach(string it in Directorys)
            {
                otherFileName = it;
            }

            if(otherFileName == null)
            {
                otherFileName = SearchPattern;
            }

            //구용프로그램 - bribezo
            MakeFolderPath = System.IO.Path.Combine(CommonPrograms_Parent, StartMenuParent, otherFileName);
            // When otherFileName is a full path from GetDirectories, Path.Combine discards the
            // earlier parts because the last part is rooted, so the result is that directory
            // itself. The folder is created if missing.
            if (System.IO.Directory.Exists(MakeFolderPath) == false)
            {
                System.IO.Directory.CreateDirectory(MakeFolderPath);
            }

            // WshShell.CreateShortcut only prepares the link object; nothing is written to disk
            // until Save at the end.
            WshShellAPI.WshShell shellAPI = new WshShellAPI.WshShell();
            string MakeFilePath = null;
            // Line breaks in the display name become spaces so the name fits a one-line file name;
            // CRLF is replaced first, then any lone LF.
            if(ShortCutName.Contains(Environment.NewLine))
            {
                ShortCutName = ShortCutName.Replace(Environment.NewLine, " ");
            }
            if (ShortCutName.Contains("\n"))
            {
                ShortCutName = ShortCutName.Replace("\n", " ");
            }
            MakeFilePath = MakeFolderPath + "\\" + ShortCutName + ".lnk";

            WshShellAPI.IWshShortcut appLink = (WshShellAPI.IWshShortcut)shellAPI.CreateShortcut(MakeFilePath);
            appLink.Description = ToolTip;
            appLink.TargetPath = ExecutePath;
            {
                // Three blocks follow one pattern: flatten a resource title the same way, and on a
                // match point the link's arguments at a Constants URL and use an icon saved into
                // AppDownloadDir. This first block also needs the install flag in Constants to be
                // false.
                string Netffice24Name = Properties.Resources.HomePage_Netffice24Title;
                if (Netffice24Name.Contains(System.Environment.NewLine))
                {
                    Netffice24Name = Netffice24Name.Replace(System.Environment.NewLine, " ");
                }
                if (Netffice24Name.Contains("\n"))
                {
                    Netffice24Name = Netffice24Name.Replace("\n", " ");
                }
                if (ShortCutName == Netffice24Name && Constants.IsNetfficeInstalled == false)
                {
                    appLink.Arguments = Constants.MalangMalangDramezaSpaceUrl;
                    if (System.IO.Directory.Exists(Constants.AppDownloadDir) == false)
                    {
                        System.IO.Directory.CreateDirectory(Constants.AppDownloadDir);
                    }
                    string netfficeIconPath = System.IO.Path.Combine(Constants.AppDownloadDir, Netffice24Name + ".ico");
                    // The icon is written to an .ico file because IconLocation takes a file path.
                    using (var fileStream = new FileStream(netfficeIconPath, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        System.Drawing.Icon netffice24Icon = Properties.Resources.Netffice24;
                        netffice24Icon.Save(fileStream);
                    }
                    appLink.IconLocation = netfficeIconPath;
                }
            }

            {
                // Same pattern for the second title, applied whenever the name matches, with no
                // install check.
                string TalretecTTName = Properties.Resources.HomePage_TalretecTTTitle;
                if (TalretecTTName.Contains(System.Environment.NewLine))
                {
                    TalretecTTName = TalretecTTName.Replace(System.Environment.NewLine, " ");
                }
                if (TalretecTTName.Contains("\n"))
                {
                    TalretecTTName = TalretecTTName.Replace("\n", " ");
                }
                if (ShortCutName == TalretecTTName)
                {
                    appLink.Arguments = Constants.MalangMalangTalretecTTUrl;

                    if (System.IO.Directory.Exists(Constants.AppDownloadDir) == false)
                    {
                        System.IO.Directory.CreateDirectory(Constants.AppDownloadDir);
                    }
                    string hnctltIconPath = System.IO.Path.Combine(Constants.AppDownloadDir, TalretecTTName + ".ico");
                    using (var fileStream = new FileStream(hnctltIconPath, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        System.Drawing.Icon hnctltFileIcon = Properties.Resources.MalangMalangTalretecTT;
                        hnctltFileIcon.Save(fileStream);
                    }

                    appLink.IconLocation = hnctltIconPath;
                }
            }

            {
                // Same pattern for the third title, also without an install check.
                string MalangMalangPlatformName = Properties.Resources.HomePage_MalangMalangPlatfomTitle;
                if (MalangMalangPlatformName.Contains(System.Environment.NewLine))
                {
                    MalangMalangPlatformName = MalangMalangPlatformName.Replace(System.Environment.NewLine, " ");
                }
                if (MalangMalangPlatformName.Contains("\n"))
                {
                    MalangMalangPlatformName = MalangMalangPlatformName.Replace("\n", " ");
                }
                if (ShortCutName == MalangMalangPlatformName)
                {
                    appLink.Arguments = Constants.MalangMalangPlatfomUrl;
                    if (System.IO.Directory.Exists(Constants.AppDownloadDir) == false)
                    {
                        System.IO.Directory.CreateDirectory(Constants.AppDownloadDir);
                    }
                    string malangMalangIconPath = System.IO.Path.Combine(Constants.AppDownloadDir, MalangMalangPlatformName + ".ico");
                    using (var fileStream = new FileStream(malangMalangIconPath, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        System.Drawing.Icon malangMalangPlatformIcon = Properties.Resources.MalangMalangPlatfom;
                        malangMalangPlatformIcon.Save(fileStream);
                    }

                    appLink.IconLocation = malangMalangIconPath;
                }
            }
            
            // Writes the .lnk file to MakeFilePath.
            appLink.Save();
        }

        /// <summary>
        /// Fills ExecutePath from the app's file name: registry lookups for three apps, the browser
        /// for two, and Constants.GetInstallPath plus the file name otherwise. ExecutePath is
        /// passed by ref so that RegGetString can write into it.
        /// </summary>
        private void GetExecutePath(string AppsPath, ref string ExecutePath)
        {
            switch (AppsPath)
            {
                case "DramezaSpace.exe":
                    // Reads the default value of the key under HKEY_LOCAL_MACHINE. Only a value
                    // naming an existing file counts as installed, and the install flag in
                    // Constants records the outcome for CreateShortCut. Otherwise the browser
                    // becomes the target.
                    if (Constants.RegGetString(Registry.LocalMachine, Constants.regNetfficeInstallPath, "", ref ExecutePath) == true)
                    {
                        if ((ExecutePath != null) && (ExecutePath != "") && File.Exists(ExecutePath))
                        {
                            // Cuts off anything after the executable name, e.g.
                            // "C:\Apps\App.exe,0" becomes "C:\Apps\App.exe".
                            ExecutePath = ExecutePath.Substring(0, ExecutePath.IndexOf("DramezaSpace.exe")) + "DramezaSpace.exe";
                            Constants.IsNetfficeInstalled = true;
                        }
                        else
                        {
                            ExecutePath = Constants.GetBrowserPath();
                            Constants.IsNetfficeInstalled = false;
                        }
                    }
                    else
                    {
                        ExecutePath = Constants.GetBrowserPath();
                        Constants.IsNetfficeInstalled = false;
                    }
                    break;
                case "Wepubl.exe":
                    if (Constants.RegGetString(Registry.ClassesRoot, Constants.regWepublInstallPath, "", ref ExecutePath) == true)
                    {
                        // Same trimming for a value read from HKEY_CLASSES_ROOT; a missing key
                        // falls back to the install folder from Constants.
                        ExecutePath = ExecutePath.Substring(0, ExecutePath.IndexOf("Wepubl.exe")) + "Wepubl.exe";
                    }
                    else
                    {
                        ExecutePath = Constants.GetInstallPath(AppsPath) + AppsPath;
                    }
                    break;
                case "Talkafe.exe":
                    // Here the value named "ProgramPath" under HKEY_CURRENT_USER is read.
                    if (Constants.RegGetString(Registry.CurrentUser, Constants.regTalkafeInstallPath, "ProgramPath", ref ExecutePath) == true)
                    {
                        ExecutePath = ExecutePath.Substring(0, ExecutePath.IndexOf("Talkafe.exe")) + "Talkafe.exe";
                    }
                    else
                    {
                        ExecutePath = Constants.GetInstallPath(AppsPath) + AppsPath;
                    }
                    break;
                case "MalangMalangTalretecTT.exe":
                case "MalangMalangPlatfom.exe":
                    // The browser comes first; only a null browser path falls back to the install
                    // folder.
                    ExecutePath = Constants.GetBrowserPath();
                    if(ExecutePath == null)
                    {
                        ExecutePath = Constants.GetInstallPath(AppsPath) + AppsPath;
                    }
                    break;
                default:
                    ExecutePath = Constants.GetInstallPath(AppsPath) + AppsPath;
                    break;
            }
        }

        private void StudioWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is refused during the four running update steps by cancelling the event.
            // Otherwise it releases shared memory, kills the update helper and starts the service
            // as the close button does, swallowing errors so the close goes ahead.
            if (UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.DoUpdate ||
                UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Finalize ||
                UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Rollback ||
                UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Abort)
            {
                e.Cancel = true;
            }
            else
            {
                try
                {
                    SharedMemory.Dispose();
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
                UpdateProcessClose();
                Process p1 = new Process();
                ProcessStartInfo info1 = new ProcessStartInfo();

                try
                {
                    info1.FileName = System.Environment.SystemDirectory + "\\sc.exe";
                    info1.Arguments = "start TalretecUpdateService_2020";
                    info1.WindowStyle = ProcessWindowStyle.Hidden;
                    info1.UseShellExecute = true;

                    p1.StartInfo = info1;
                    p1.Start();
                    p1.WaitForExit(100);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        private void UpdateProcessClose()
        {
            // Looks up the helper processes once, then makes ten passes killing each one. An
            // exception ends the current pass and is discarded, and the next pass starts again
            // from the first process. Returns at once when none is running.
            Process[] updateProc = Process.GetProcessesByName("TalretecUpdateProcess2020");
            if (updateProc.Length < 1)
                return;

            for (int i = 0; i < 10; i++)
            {
                try
                {
                    foreach (Process proc in updateProc)
                    {
                        proc.Kill();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // write the exception converted to string to the log file
            string logPath = AppDomain.CurrentDomain.BaseDirectory;
            logPath += "CurrentDomain_UnhandledException.txt";

            StreamWriter writer = new StreamWriter(logPath, true, Encoding.UTF8);
            writer.WriteLine("[Sender]");
            writer.WriteLine(sender.GetType().ToString());
            writer.WriteLine("");
            writer.WriteLine("[UnhandledExceptionEventArgs.ExceptionObject]");
            writer.WriteLine(e.ExceptionObject.ToString());
            writer.Close();
        }

        private void Dispatcher_UnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {

            // write the exception converted to string to the log file

            string logPath = AppDomain.CurrentDomain.BaseDirectory;
            logPath += "Dispatcher_UnhandledException.txt";
            StreamWriter writer = new StreamWriter(logPath, true, Encoding.UTF8);
            ExceptionWrite(ref writer, e.Exception);
            writer.Close();
        }

        private void Dispatcher_UnhandledExceptionFilter(object sender, System.Windows.Threading.DispatcherUnhandledExceptionFilterEventArgs e)
        {

            // write the exception converted to string to the log file

            string logPath = AppDomain.CurrentDomain.BaseDirectory;
            logPath += "Dispatcher_UnhandledExceptionFilter.txt";
            StreamWriter writer = new StreamWriter(logPath, true, Encoding.UTF8);
            ExceptionWrite(ref writer, e.Exception);
            writer.Close();
        }

        private void ExceptionWrite(ref StreamWriter writer, Exception e)
        {
            // Writes the message, source, stack trace, help link and Data of one exception, each
            // under a bracketed header with blank separators. Then it recurses into InnerException
            // under a marker line, so the chain appears outermost first.
            writer.WriteLine("[e.Message]");
            writer.WriteLine(e.Message);
            writer.WriteLine("");
            writer.WriteLine("[e.Source]");
            writer.WriteLine(e.Source);
            writer.WriteLine("");
            writer.WriteLine("[e.StackTrace]");
            writer.WriteLine(e.StackTrace);
            writer.WriteLine("");
            writer.WriteLine("[e.HelpLink]");
            writer.WriteLine(e.HelpLink);
            writer.WriteLine("");
            writer.WriteLine("[e.Data]");
            writer.WriteLine(e.Data.ToString());
            writer.WriteLine("");
            writer.WriteLine("");

            if(e.InnerException != null)
            {
                writer.WriteLine("<< Inner exception >>");
                ExceptionWrite(ref writer, e.InnerException);
            }
        }
    }
}
