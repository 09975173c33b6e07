/*
 * Reads the native document behind m_Native: the engine document wrapper, the path name converted
 * to a .NET string, and the modified flag as the native int.
 */
using HncBaseModule;

namespace HwpAppModule
{
    public partial class HwpAppDocProxy
    {
        public unsafe HwpEngineWrapper.HwpDocProxy GetHwpDocument()
        {
            // The wrapper is built on the first request and cached, so later calls return the same
            // object and GetDocEngineDoc runs only once per proxy.
            if (this.m_EngineDoc == null)
            {
                this.m_EngineDoc = new HwpEngineWrapper.HwpDocProxy((System.IntPtr)Module1.GetDocEngineDoc(this.m_Native));
            }
            return this.m_EngineDoc;
        }

        public unsafe string GetPathName()
        {
            return MarshalUtil.ToNetString(Module1.GetDocPathName(this.m_Native));
        }

        public unsafe int IsModified()
        {
            return Module1.IsDocModified(this.m_Native);
        }
    }
}
