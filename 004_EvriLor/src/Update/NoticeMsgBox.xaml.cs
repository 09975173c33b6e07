/*
 * Shows a notice window for an update result code and records which button the user picks. The
 * message text and the set of visible buttons both come from PageUtil mappings of the
 * UpdateServerResult. The caller reads the answer back with GetUserSelected. The constructor must
 * call InitializeComponent first, because the hotkey setup and MessageInit both use the named
 * buttons. For the ar-SA culture the layout flips to right-to-left, and no Alt hotkeys or
 * "(R)"-style caption suffixes are added. The Retry, OK and Cancel handlers store a ButtonType and
 * then close the window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using EvriLor.Update.UpdateControl;
using System.Windows.Media.Animation;

namespace EvriLor.Update
{
    /// <summary>
    /// NoticeMsgBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NoticeMsgBox : Window
    {
        /// <summary>
        /// This type is used both for the button layout chosen from the result code (Type) and for
        /// the user's answer (UserSelected). The handlers here only ever store OK, Cancel or Retry
        /// as an answer.
        /// </summary>
        public enum ButtonType
        {
            OK, Cancel, OKCancel, Retry, RetryCancel, None,
            YesOrNo
        }

        private ButtonType Type;
        /// <summary>
        /// The title-bar close handler only hides the window and never writes this field, so
        /// dismissing that way leaves the caller reading Cancel.
        /// </summary>
        private ButtonType UserSelected = ButtonType.Cancel; // 버튼을 고르지 않고 닫으면 취소

        private void AddHotKey()
        {
            try
            {
                RoutedCommand RetryHotKey = new RoutedCommand();
                RetryHotKey.InputGestures.Add(new KeyGesture(Key.R, ModifierKeys.Alt)); // 명시적인 단축키 등록
                // CanExecute follows the button's visibility, so Alt+R does nothing unless
                // MessageInit made Retry visible for the current ButtonType. Every hotkey below is
                // guarded the same way.
                CommandBindings.Add(new CommandBinding(RetryHotKey, Retry_Button_Click, (s, e) => e.CanExecute = Retry_Button.Visibility == Visibility.Visible)); // 클릭 실행

                RoutedCommand AgreeHotKey = new RoutedCommand();
                AgreeHotKey.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Alt)); // 명시적인 단축키 등록
                CommandBindings.Add(new CommandBinding(AgreeHotKey, Agree_Button_Click, (s, e) => e.CanExecute = Agree_Button.Visibility == Visibility.Visible)); // 클릭 실행

                RoutedCommand CancelHotKey = new RoutedCommand();
                CancelHotKey.InputGestures.Add(new KeyGesture(Key.C, ModifierKeys.Alt)); // 명시적인 단축키 등록
                CommandBindings.Add(new CommandBinding(CancelHotKey, Cancel_Button_Click, (s, e) => e.CanExecute = Cancel_Button.Visibility == Visibility.Visible)); // 클릭 실행

                RoutedCommand YesHotKey = new RoutedCommand();
                YesHotKey.InputGestures.Add(new KeyGesture(Key.Y, ModifierKeys.Alt)); // 명시적인 단축키 등록
                // Alt+Y reuses the OK handler, so a Yes answer reaches the caller as
                // ButtonType.OK. Alt+N below reuses the Cancel handler in the same way.
                CommandBindings.Add(new CommandBinding(YesHotKey, Agree_Button_Click, (s, e) => e.CanExecute = Yes_Button.Visibility == Visibility.Visible)); // 클릭 실행

                RoutedCommand NoHotKey = new RoutedCommand();
                NoHotKey.InputGestures.Add(new KeyGesture(Key.N, ModifierKeys.Alt)); // 명시적인 단축키 등록
                CommandBindings.Add(new CommandBinding(NoHotKey, Cancel_Button_Click, (s, e) => e.CanExecute = No_Button.Visibility == Visibility.Visible)); // 클릭 실행
            }
            catch (Exception ex)
            {
                // A failure while registering the bindings is shown with the full exception text,
                // and the window still opens without hotkeys.
                MessageBox.Show(ex.ToString(), "HotKeyTest", MessageBoxButton.OK);
            }
        }

        public NoticeMsgBox(UpdateServerResult result)
        {
            InitializeComponent();

            // Hotkeys are registered only when the captions get the matching "(R)", "(S)", "(C)",
            // "(Y)" or "(N)" suffix in MessageInit, which is for every culture except ar-SA.
            if (Properties.Resources.Culture.IetfLanguageTag != "ar-SA")
            {
                AddHotKey();
            }

            if (Properties.Resources.Culture.IetfLanguageTag == "ar-SA")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }

            MessageInit(result);
        }
        private void MessageInit(UpdateServerResult result)
        {
            // The window title and the body text are set to the same localized message for the
            // result code.
            Title = PageUtil.ErrorCodeToMessage(result);
            Text.Text = PageUtil.ErrorCodeToMessage(result);

            if (Properties.Resources.Culture.IetfLanguageTag == "ar-SA")
            {
                Retry_Button.Content = Properties.Resources.UpdatePage_ResStr_ButtonText_Retry;
                Agree_Button.Content = Properties.Resources.Check_Button;
                Cancel_Button.Content = Properties.Resources.UpdatePage_ResStr_ButtonText_Cancel;
                Yes_Button.Content = Properties.Resources.UpdatePage_ResStr_ButtonText_Yes;
                No_Button.Content = Properties.Resources.UpdatePage_ResStr_ButtonText_No;
            }
            else
            {
                Retry_Button.Content = Properties.Resources.UpdatePage_ResStr_ButtonText_Retry + "(R)";
                Agree_Button.Content = Properties.Resources.Check_Button + "(S)";
                Cancel_Button.Content = Properties.Resources.UpdatePage_ResStr_ButtonText_Cancel + "(C)";
                Yes_Button.Content = Properties.Resources.UpdatePage_ResStr_ButtonText_Yes + "(Y)";
                No_Button.Content = Properties.Resources.UpdatePage_ResStr_ButtonText_No + "(N)";
            }

            // Only the buttons listed for the chosen type are made visible. For Cancel, None or
            // any other value, this switch shows no button at all.
            Type = PageUtil.ErrorCodeToButtonType(result);

            switch (Type)
            {
                case ButtonType.OK:
                    {
                        Agree_Button.Visibility = Visibility.Visible;
                        break;
                    }
                case ButtonType.OKCancel:
                    {
                        Agree_Button.Visibility = Visibility.Visible;
                        Cancel_Button.Visibility = Visibility.Visible;
                        break;
                    }
                case ButtonType.Retry:
                    {
                        Retry_Button.Visibility = Visibility.Visible;
                        break;
                    }
                case ButtonType.RetryCancel:
                    {
                        Retry_Button.Visibility = Visibility.Visible;
                        Cancel_Button.Visibility = Visibility.Visible;
                        break;
                    }
                case ButtonType.YesOrNo:
                    {
                        Yes_Button.Visibility = Visibility.Visible;
                        No_Button.Visibility = Visibility.Visible;
                        break;
                    }
                case ButtonType.Cancel:
                case ButtonType.None:
                default:
                    {
                        break;
                    }
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Top_Title.Text = Properties.Resources.UpdatePage_AppTitle;

            // This centers the window over MainWindow.TempWindow and needs ActualWidth and
            // ActualHeight, which is why it runs on Loaded. For example, an owner with Left 100
            // and width 800 and a notice with width 400 gives 100 + 400 - 200 = 300.
            Left = MainWindow.TempWindow.Left + (MainWindow.TempWindow.ActualWidth / 2) - this.ActualWidth / 2;
            Top = MainWindow.TempWindow.Top + (MainWindow.TempWindow.ActualHeight / 2) - this.ActualHeight / 2;
        }

        /* 버튼, 마우스 클릭 이벤트 함수 */
        private void Window_ContentRendered(object sender, EventArgs e)
        {
        }
        //Window를 마우스 클릭 Drag 가능하게 만들기
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        //우측 닫기버튼 눌렀을 때
        private void Close_Button_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // This hides the window instead of closing it and leaves UserSelected unchanged, so
            // the caller sees the Cancel default.
            Hide();
        }

        //취소 버튼 눌렀을 때
        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            UserSelected = ButtonType.Cancel;
            Close();
        }
        //OK 버튼 눌렀을 때
        private void Agree_Button_Click(object sender, RoutedEventArgs e)
        {
            UserSelected = ButtonType.OK;
            Close();
        }

        //retry 버튼 눌렀을 때
        private void Retry_Button_Click(object sender, RoutedEventArgs e)
        {
            UserSelected = ButtonType.Retry;
            Close();
        }

        /// <summary>
        /// Before any button is chosen, this returns Cancel.
        /// </summary>
        public ButtonType GetUserSelected()
        {
            return UserSelected;
        }
    }
}
