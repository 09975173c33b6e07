/*
 * Stand-in for FrameBase of the frame library: the WPF window a frame shows itself in.
 */
using System.Windows;

namespace FrameBase
{
    public class FrameNativeWindow : Window
    {
        public FrameNativeWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
