/*
 * Creates a native ruler window, horizontal when the flag is true (passed as 1, otherwise 0), and
 * frees its memory in ReleaseNative, nulling m_Native.
 */
namespace HwpAppModule
{
    public partial class HwpRulerCli
    {
        public unsafe HwpRulerCli(bool horizontal)
        {
            this.m_Native = Module1.CreateRuler((CHwpRulerWnd*)Module1.Allocate((uint)sizeof(CHwpRulerWnd)), horizontal ? 1 : 0);
        }

        private unsafe void ReleaseNative()
        {
            if (this.m_Native != null)
            {
                Module1.delete(this.m_Native);
                this.m_Native = null;
            }
        }
    }
}
