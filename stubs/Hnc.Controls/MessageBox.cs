/*
 * Stand-in for Hnc.Controls.MessageBox of the frame library: a modal message box of the controls
 * engine (the window is Hnc.Controls.Message.MessageBox).
 */
namespace Hnc.Controls
{
    public static partial class MessageBox
    {
        public enum ButtonStyle { OK, YesNo }

        public enum IconStyle { information, Question }

        public enum Result { None, OK, Yes, No }

        public static Result Show(Engine engine, string text, string caption, ButtonStyle buttons, IconStyle icon)
        {
            var box = new Message.MessageBox(engine, text, caption, buttons, icon);
            box.ShowDialog();
            return box.Result;
        }
    }
}
