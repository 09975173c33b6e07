/*
 * Five public int fields, with no methods, checks or defaults set.
 */
namespace HwordAppModule
{
    public class ScrollInfo
    {
        public int nMin;
        public int nMax;
        public int nPage;
        public int nPos;
        public int nTrackPos;
    }
}
