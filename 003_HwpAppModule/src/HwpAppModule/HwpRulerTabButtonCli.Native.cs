/*
 * Allocates raw memory for a native ruler tab button and frees it in ReleaseNative, nulling
 * m_Native so a second call does nothing.
 */
namespace HwpAppModule
{
    public partial class HwpRulerTabButtonCli
    {
        public unsafe HwpRulerTabButtonCli()
        {
            this.m_Native = (CHwpRulerTabButtonWnd*)Module1.Allocate((uint)sizeof(CHwpRulerTabButtonWnd));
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
