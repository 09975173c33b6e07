using System;
using System.IO;
using System.Net;

namespace EvriLor
{
    public class DownloadClient
    {
        /// <summary>
        /// 다운로드 옵션 정의
        /// </summary>
        [FlagsAttribute]
        public enum DownloadOption
        {
            None = 0,               // 없음.
            OverwriteFile = 1,      // 파일 덮어쓰기 옵션
            Resume = 2              // 이어서 받기
        }

        protected const int READ_BUFFER_SIZE = 4096;

        protected HttpWebRequest m_webRequest;
        protected HttpWebResponse m_webResponse;

        protected String m_targetUrl;
        protected String m_localFilePath;
        protected String m_localFileTmpPath;
        protected FileMode m_localFileMode;    // 저장 모드

        protected WebException m_lastException; // 마지막으로 발생한 예외 기록
        protected long m_contentLength;         // 파일 크기
        protected DownloadOption m_downloadOption; // 다운로드 방식 옵션

        public DownloadClient(string url)
        {
            this.m_targetUrl = url;
            this.m_localFileMode = FileMode.Create;
        }

        public void Close()
        {
            if (this.m_webResponse != null)
            {
                // HttpWebResponse 연결 닫기.
                this.m_webResponse.Close();
                this.m_webResponse = null;
            }

        }
    }
}
