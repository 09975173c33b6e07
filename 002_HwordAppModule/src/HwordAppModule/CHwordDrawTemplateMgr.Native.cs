/*
 * Lazily builds the native draw-template manager on first request: allocates raw memory,
 * constructs the manager in it and caches the pointer, freeing the memory and rethrowing if
 * construction throws.
 */
namespace HwordAppModule
{
    public partial class CHwordDrawTemplateMgr
    {
        unsafe private CDrawTemplateMgr* GetNative()
        {
            if (null == m_Native)
            {
                CDrawTemplateMgr* pNative = (CDrawTemplateMgr*)Module1.AllocateNativeMemory((uint)sizeof(CDrawTemplateMgr));
                try
                {
                    m_Native = (null != pNative) ? Module1.ConstructDrawTemplateMgr(pNative) : null;
                }
                catch
                {
                    Module1.delete(pNative);
                    throw;
                }
            }
            return m_Native;
        }
    }
}
