/*
 * Holds one application's version and update-download details as plain string properties; only
 * Product starts as an empty string, while the others start as null until set.
 */
namespace EvriLor
{
    public class AppInfo
    {
        private string m_currentVersion;
        private string m_updateVersion;
        private string m_updateUrl;
        private string m_Index;
        private string m_product = "";

        public AppInfo()
        {
        }

        public string Product
        {
            get { return m_product; }
            set { m_product = value; }
        }
        
        public string UpdateURL
        {
            get { return m_updateUrl; }
            set { m_updateUrl = value; }
        }

        public string UpdateVersion
        {
            get { return m_updateVersion; }
            set { m_updateVersion = value; }
        }

        public string CurrentVersion
        {
            get { return m_currentVersion; }
            set { m_currentVersion = value; }
        }

        public string DownloadIndex
        {
            get { return m_Index; }
            set { m_Index = value; }
        }
    }
}
