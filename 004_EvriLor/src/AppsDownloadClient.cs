/*
 * Downloads from an AppInfo's UpdateURL, copying it into the base target URL when the AppInfo is
 * not null.
 */
namespace EvriLor
{
    public class AppsDownloadClient : DownloadClient
    {

        private AppInfo m_target;

        public AppsDownloadClient(AppInfo target)
            : base(null)
        {
            if ( target != null )
            {
                this.m_targetUrl = target.UpdateURL;
            }

            this.m_target = target;
        }
    }
}
