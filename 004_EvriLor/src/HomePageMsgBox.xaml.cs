/*
 * Shows a message window that turns a result key into a localized message and records which button
 * the user picked, so the caller can read it with GetUserSelected afterwards. The constructor sets
 * the layout direction, binds the Alt hotkeys and sets the message text. Window_Loaded then fills
 * in the localized title and button captions and centers the box over MainWindow.TempWindow. Each
 * button handler, and each matching hotkey, stores its choice in UserSelected and then closes the
 * window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvriLor.Properties;
using System.Windows.Interop;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using EvriLor;


namespace EvriLor
{
    /// <summary>
    /// HomePageMsgBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class HomePageMsgBox : Window
    {
        /// <summary>
        /// Choices the dialog can report; the handlers here only ever assign OK, Cancel or Retry.
        /// </summary>
        public enum ButtonType
        {
            OK,
            Cancel,
            OKCancel,
            Retry,
            RetryCancel,
            None
        }

        private ButtonType Type;

        /// <summary>
        /// Starts as OK, so a caller reading it after the title-bar close button hides the window
        /// gets OK.
        /// </summary>
        private ButtonType UserSelected = ButtonType.OK;

        //For HotKey
        private void AddHotKey()
        {
            // Each gesture is bound to the same handler as its button, so Alt+R, Alt+S and Alt+C
            // set the selection and close exactly like a click. Bindings on the window itself work
            // wherever focus sits inside it.
            try
            {
                RoutedCommand myHotCommand_Retry = new RoutedCommand();                
                myHotCommand_Retry.InputGestures.Add(new KeyGesture(Key.R, ModifierKeys.Alt));
                CommandBindings.Add(new CommandBinding(myHotCommand_Retry, Retry_Button_Click));

                RoutedCommand myHotCommand_Agree = new RoutedCommand();
                myHotCommand_Agree.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Alt));
                CommandBindings.Add(new CommandBinding(myHotCommand_Agree, Agree_Button_Click));

                RoutedCommand myHotCommand_Cancel = new RoutedCommand();
                myHotCommand_Cancel.InputGestures.Add(new KeyGesture(Key.C, ModifierKeys.Alt));
                CommandBindings.Add(new CommandBinding(myHotCommand_Cancel, Cancel_Button_Click));
            }
            catch (Exception ex)
            {
                // Any failure here is shown as exception text instead of escaping the constructor.
                MessageBox.Show(ex.ToString(), "HotKeyTest", MessageBoxButton.OK);
            }
        }

        

        public HomePageMsgBox(string result)
        {
            this.InitializeComponent();
            // Right-to-left layout applies only for the Arabic (Saudi Arabia) resource culture;
            // every other culture keeps the default direction.
            if (Properties.Resources.Culture.IetfLanguageTag == "ar-SA")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
            AddHotKey();
            MessageInit(result);
        }

        //Button Text, Message Set
        private void MessageInit(string result)
        {
            // Known keys map to localized resource strings, and any other string is shown
            // verbatim, so passing "Disk full" displays "Disk full". Every branch makes
            // Agree_Button visible.
            switch (result)
            {
                case "DesktopShortCutAlreadyExists":
                    Text.Text = Properties.Resources.HomePage_DesktopShortCutAlreadyExists;
                    Agree_Button.Visibility = Visibility.Visible;
                    break;

                case "StartMenuShortCutAlreadyExists":
                    Text.Text = Properties.Resources.HomePage_StartMenuShortCutAlreadyExists;
                    Agree_Button.Visibility = Visibility.Visible;
                    break;

                case "HomepageAppDownloadFailed":
                    Text.Text = Properties.Resources.HomePage_ResStr_Error_UnknownDownloadServer;
                    Agree_Button.Visibility = Visibility.Visible;
                    break;

                case "UpdateProcessRunning":
                    Text.Text = Properties.Resources.UpdatePage_UpdateIsRunning;
                    Agree_Button.Visibility = Visibility.Visible;
                    break;

                default:
                    Text.Text = result;
                    Agree_Button.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Title, Button Text
            this.Top_Title.Text = Properties.Resources.MainWindow_Title;
            // The "(R)", "(S)" and "(C)" suffixes advertise the Alt hotkeys bound in AddHotKey.
            Retry_Button.Content = Properties.Resources.UpdatePage_ResStr_ButtonText_Retry + "(R)";
            Agree_Button.Content = Properties.Resources.Check_Button + "(S)";
            Cancel_Button.Content = Properties.Resources.UpdatePage_ResStr_ButtonText_Cancel + "(C)";

            //Position
            Left = MainWindow.TempWindow.Left + (MainWindow.TempWindow.ActualWidth / 2) - (this.ActualWidth / 2);
            // Together with the line above, this centers the box over MainWindow.TempWindow using
            // the actual sizes, which are known once Loaded fires. For example, owner Left 100,
            // owner width 800 and box width 400 give Left = 100 + 400 - 200 = 300.
            Top = MainWindow.TempWindow.Top + (MainWindow.TempWindow.ActualHeight / 2) - (this.ActualHeight / 2);
        }

        

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by pressing the left button on any part that routes
            // the event here.
            DragMove();
        }

        

        private void Close_Button_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Hides instead of closing and leaves UserSelected unchanged.
            this.Hide();
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            // The choice is stored before Close so that GetUserSelected reflects the button
            // pressed.
            UserSelected = ButtonType.Cancel;
            this.Close();
        }

        private void Agree_Button_Click(object sender, RoutedEventArgs e)
        {
            UserSelected = ButtonType.OK;
            this.Close();
        }

        private void Retry_Button_Click(object sender, RoutedEventArgs e)
        {
            UserSelected = ButtonType.Retry;
            this.Close();
        }

        /// <summary>
        /// Returns the last stored choice; the field stays readable on the object after the window
        /// has closed.
        /// </summary>
        public ButtonType GetUserSelected()
        {
            return UserSelected;
        }
    }
}
