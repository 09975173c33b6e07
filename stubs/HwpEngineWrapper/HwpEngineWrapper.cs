// Stand-in for the maker's HwpEngineWrapper: managed wrappers over the native document engine's
// document and view, and the document's bookmark list.
using System;

namespace HwpEngineWrapper
{
    public class HwpBookmarkManager
    {
        public int UpdateCount { get; private set; }

        // Re-reads the bookmarks from the document.
        public void UpdateData()
        {
            UpdateCount++;
        }
    }

    public class HwpDocProxy : IDisposable
    {
        private IntPtr m_Native;
        private HwpBookmarkManager m_BookmarkManager = new HwpBookmarkManager();

        public HwpDocProxy(IntPtr native)
        {
            m_Native = native;
        }

        public IntPtr GetNative()
        {
            return m_Native;
        }

        public HwpBookmarkManager GetBookmarkManager()
        {
            return m_BookmarkManager;
        }

        public void Dispose()
        {
            m_Native = IntPtr.Zero;
            m_BookmarkManager = null;
        }
    }

    public class HwpViewProxy
    {
        private readonly IntPtr m_Native;

        public HwpViewProxy(IntPtr native)
        {
            m_Native = native;
        }

        public IntPtr GetNative()
        {
            return m_Native;
        }
    }

    public class HwpMarker
    {
    }
}
