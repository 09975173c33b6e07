/*
 * A task view built on HwordViewProxy. Its Dispose runs Destroy and then, in a finally block, the
 * base Dispose, and it converts integer scroll codes to Hword.ScrollCode values.
 */
namespace HwordAppModule
{
    public class HwordTaskViewProxy : HwordViewProxy
    {
        public HwordTaskViewProxy(HwordFrameProxy frame, HwordDocProxy doc) : base(frame, doc) { }

        protected override void Dispose(bool disposing)
        {
            try
            {
                Destroy();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public Hword.ScrollCode ToScrollCode(int code)
        {
            // Fallback for any code outside 0 to 8: for example, 9 or -1 returns LineDown, the
            // same as code 1.
            Hword.ScrollCode result = Hword.ScrollCode.LineDown;
            switch (code)
            {
                case 0: return Hword.ScrollCode.LineUp;
                case 1: return Hword.ScrollCode.LineDown;
                case 2: return Hword.ScrollCode.PageUp;
                case 3: return Hword.ScrollCode.PageDown;
                case 4: return Hword.ScrollCode.ThumbPosition;
                case 5: return Hword.ScrollCode.ThumbTrack;
                case 6: return Hword.ScrollCode.Top;
                case 7: return Hword.ScrollCode.Bottom;
                case 8: return Hword.ScrollCode.EndScroll;
            }
            return result;
        }
    }
}
