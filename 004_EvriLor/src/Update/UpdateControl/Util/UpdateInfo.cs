/*
 * Stores notice addresses for the update window. The interface exposes only the front notice, both
 * as a parsed Uri and as a string, and each is set by its own setter.
 */
using System;

namespace EvriLor.Update.UpdateControl.Util
{
    // 업데이트 창에 보이는 공지 주소
    public interface IUpdateInfo
    {
        Uri GetFrontNotice();
        string GetFrontNoticeUrl();
    }

    public class UpdateInfo : IUpdateInfo
    {
        private Uri m_frontNotice;
        private string m_frontNoticeUrl = string.Empty;
        private string m_selectNoticeUrl = string.Empty;
        private string m_endNoticeUrl = string.Empty;

        public void SetFrontNotice(string url)
        {
            // A relative or malformed URL leaves m_frontNotice null instead of throwing.
            Uri.TryCreate(url, UriKind.Absolute, out m_frontNotice);
        }

        public void SetFrontNoticeUrl(string url)
        {
            m_frontNoticeUrl = url;
        }

        public void SetSelectNoticeUrl(string url)
        {
            m_selectNoticeUrl = url;
        }

        public void SetEndNoticeUrl(string url)
        {
            m_endNoticeUrl = url;
        }

        public Uri GetFrontNotice()
        {
            return m_frontNotice;
        }

        public string GetFrontNoticeUrl()
        {
            return m_frontNoticeUrl;
        }
    }
}
