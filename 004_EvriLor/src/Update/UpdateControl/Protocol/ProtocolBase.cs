/*
 * Base class for update-server protocols. Subclasses implement connecting, version and CDN lookup,
 * existence checks, download and status reports. This class holds the CDN path, subdirectory and
 * product key set by callers, and joins the first two into the remote path sent to the server. The
 * setters turn null into empty strings, so GetRemotePath and key concatenation never see null.
 */
namespace EvriLor.Update.UpdateControl.Protocol
{
    // 업데이트 서버와 주고받는 방식
    public abstract class ProtocolBase
    {
        protected string m_cdnPath = string.Empty;
        protected string m_subDirectory = string.Empty;
        protected string m_key = string.Empty;

        public abstract UpdateServerResult Initialize();
        public abstract UpdateServerResult ConnectProtocol();
        public abstract string GetRegServerPath();
        public abstract UpdateServerResult GetServerProductUrl_Key_Version(string serverPath, string product, ref string project, ref string delta, ref string key, ref string cdnPath, ref int delayTime);
        public abstract UpdateServerResult GetCDN(string name, ref string url, ref string fileName, ref int timeOut);
        public abstract UpdateServerResult DownloadFile(string fileName, string localPath);
        public abstract bool IsExist(string fileName, out long fileSize);
        public abstract UpdateServerResult ReportUpdateStatus(string user, string installVersion, string updateVersion, bool success, int step);

        // 내려받을 파일이 있는 서버의 경로
        public void SetCDN(string cdnPath)
        {
            m_cdnPath = cdnPath ?? string.Empty;
        }

        public void SetSubDirectory(string subDirectory)
        {
            m_subDirectory = subDirectory ?? string.Empty;
        }

        // 제품의 키: 내려받기 요청에 붙이고, 받은 XML 을 읽는 데 쓴다.
        public void SetKey(string key)
        {
            m_key = key ?? string.Empty;
        }

        public string GetKey()
        {
            return m_key;
        }

        protected string GetRemotePath(string fileName)
        {
            // Outer slashes are trimmed before joining. For example, CDN "/a/b/" with subdirectory
            // "c/" and file "x.cab" gives "a/b/c/x.cab", and with both empty the result is just
            // "x.cab".
            string path = m_cdnPath.Trim('/');
            if (m_subDirectory.Length > 0)
                path += "/" + m_subDirectory.Trim('/');
            return (path.Length > 0 ? path + "/" : string.Empty) + fileName;
        }
    }
}
