/*
 * Tears down the native file-template manager if present: runs its common-manager cleanup, frees
 * its memory and nulls m_Native, so repeat calls do nothing.
 */
namespace HwordAppModule
{
    public partial class CHwordFileTemplateMgr
    {
        unsafe private void ReleaseNative()
        {
            CFileTemplateMgr* k = m_Native;
            if (null != k)
            {
                Module1.DestroyTemplateMgr((CHwordCommonTemplateMgr*)k);
                Module1.delete(k);
                m_Native = null;
            }
        }
    }
}
