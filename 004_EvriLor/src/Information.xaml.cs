/*
 * Shows the program title, a localized version word and the executing assembly's version number,
 * centered over MainWindow.TempWindow. The check button and the title-bar close button both only
 * hide the window. Mouse enter and leave handlers recolor a title-bar button, and for the one
 * tagged "Close" they swap its image between the normal and hover bitmaps. To do this they convert
 * a System.Drawing bitmap into a WPF ImageSource.
 */
using System;
using System.IO.Compression;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using EvriLor.Properties;
using System.Windows.Interop;
    
    
namespace EvriLor
{
    /// <summary>
    /// Information.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Information : Window
    {
        public Information()
        {
            InitializeComponent();
            // Right-to-left layout applies only when the resource culture is ar-SA.
            if (Properties.Resources.Culture.IetfLanguageTag == "ar-SA")
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Check_Button.Content = Properties.Resources.Check_Button;

            Version.Text = Properties.Resources.MainWindow_Title + " " + Properties.Resources.Version + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString();

            //Position
            Left = MainWindow.TempWindow.Left + (MainWindow.TempWindow.ActualWidth / 2) - (this.ActualWidth / 2);
            // Centers on the main window: owner Top 50, owner height 600 and box height 200 give
            // Top = 50 + 300 - 100 = 250.
            Top = MainWindow.TempWindow.Top + (MainWindow.TempWindow.ActualHeight / 2) - (this.ActualHeight / 2);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Update_Button_Click(object sender, RoutedEventArgs e)
        {
            // Hide keeps the window object alive, so it can be shown again without being rebuilt.
            Hide();
        }

        private void Close_Button_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        //For Button

        #region Button Image Set
        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BrushConverter brushConverter = new BrushConverter();
            // The cast requires that this handler is attached only to Button elements.
            Button TitleBarButton = (Button)sender;

            TitleBarButton.Background = (Brush)brushConverter.ConvertFrom("#FFE9EEFB");
            TitleBarButton.BorderBrush = (Brush)brushConverter.ConvertFrom("#FF90A5DC");

            // The Tag names which image to swap; only "Close" has one, and other tags just get the
            // hover colors.
            var Type = TitleBarButton.Tag.ToString();

            switch (Type)
            {
                case "Close":
                    ButtonImageChange(Properties.Resources.titlebutton_close_Hover, "Close");
                    break;
            }
        }

        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BrushConverter brushConverter = new BrushConverter();
            Button TitleBarButton = (Button)sender;

            // Background and border are set to the same color on leave, so the border blends into
            // the button.
            TitleBarButton.Background = (Brush)brushConverter.ConvertFrom("#FFFAFAFA");
            TitleBarButton.BorderBrush = (Brush)brushConverter.ConvertFrom("#FFFAFAFA");

            var Type = TitleBarButton.Tag.ToString();

            switch (Type)
            {
                case "Close":
                    ButtonImageChange(Properties.Resources.titlebutton_close, "Close");
                    break;
            }
        }

        /// <summary>
        /// Imported GDI call that frees the bitmap handle created by GetHbitmap.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        private void ButtonImageChange(System.Drawing.Bitmap ChangeImage, string Type)
        {
            // GetHbitmap creates a new GDI bitmap on every call, so each hover change allocates a
            // handle that must be freed right after conversion.
            IntPtr hBitmap = ChangeImage.GetHbitmap();
            ImageSource picture = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hBitmap); // the image source keeps its own copy of the pixels

            // Type picks the target Image control; unmatched types leave every image as it was.
            switch (Type)
            {
                case "Close":
                    Close_Image.Source = picture;
                    break;
            }
        }
        #endregion
    }
}
