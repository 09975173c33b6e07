/*
 * One recent document, built by FromLink from a shortcut file. FromLink parses the .lnk bytes by
 * hand to find the local target path and uses the shortcut's own write time as LastModified.
 * CompareTo orders items by that time, oldest first.
 */
using System;
using System.IO;
using System.Text;

namespace EvriLor
{
    /// <summary>
    /// 최근 문서 하나: 최근 문서 폴더의 바로가기(.lnk)와 그것이 가리키는 문서.
    /// </summary>
    public class DocItem : IComparable
    {
        /// <summary>최근 문서 폴더의 바로가기 경로.</summary>
        public string Path { get; private set; }

        /// <summary>문서 경로.</summary>
        public string OriginalPath { get; private set; }

        /// <summary>문서를 마지막으로 연 시각 (바로가기가 쓰인 시각).</summary>
        public DateTime LastModified { get; private set; }

        public string Name
        {
            get { return System.IO.Path.GetFileName(OriginalPath); }
        }

        public string Extension
        {
            get { return System.IO.Path.GetExtension(OriginalPath); }
        }

        public DocItem(string linkPath, string originalPath, DateTime lastModified)
        {
            Path = linkPath;
            OriginalPath = originalPath;
            LastModified = lastModified;
        }

        /// <summary>수정일 순.</summary>
        public int CompareTo(object obj)
        {
            DocItem other = obj as DocItem;
            // Null or a non-DocItem compares as smaller, so this item sorts after it.
            if (other == null) return 1;
            return LastModified.CompareTo(other.LastModified);
        }

        /// <summary>
        /// 바로가기 파일을 읽는다. 로컬 파일을 가리키는 바로가기가 아니면 null.
        /// </summary>
        public static DocItem FromLink(string linkPath)
        {
            try
            {
                // Any error, including index errors from truncated or malformed data, turns into
                // null.
                string target = ReadLinkTarget(File.ReadAllBytes(linkPath));
                if (string.IsNullOrEmpty(target))
                {
                    return null;
                }
                return new DocItem(linkPath, target, File.GetLastWriteTime(linkPath));
            }
            catch (Exception)
            {
                return null;
            }
        }

        // Shell Link 형식: 76바이트 헤더, [LinkTargetIDList], [LinkInfo: LocalBasePath + CommonPathSuffix]
        private static string ReadLinkTarget(byte[] data)
        {
            // The first four bytes are the header size, which must be 0x4C.
            if (data.Length < 0x4C || BitConverter.ToInt32(data, 0) != 0x4C)
            {
                return null;
            }
            int flags = BitConverter.ToInt32(data, 0x14);
            int pos = 0x4C;
            if ((flags & 0x1) != 0) // HasLinkTargetIDList
            {
                // The ID list's size field does not count its own two bytes; e.g. a size of 0x20
                // moves pos from 0x4C to 0x6E.
                pos += 2 + BitConverter.ToUInt16(data, pos);
            }
            if ((flags & 0x2) == 0) // HasLinkInfo
            {
                return null;
            }

            // The offsets read below are relative to the start of the LinkInfo block at pos.
            int headerSize = BitConverter.ToInt32(data, pos + 4);
            int infoFlags = BitConverter.ToInt32(data, pos + 8);
            if ((infoFlags & 0x1) == 0) // VolumeIDAndLocalBasePath
            {
                return null;
            }
            // A header of at least 0x24 bytes carries the Unicode offsets at 0x1C and 0x20.
            // Otherwise the ANSI base path at 0x10 and the suffix at 0x18 are used. Either way the
            // target is the base path followed by the suffix.
            if (headerSize >= 0x24)
            {
                return ReadUnicode(data, pos + BitConverter.ToInt32(data, pos + 0x1C))
                    + ReadUnicode(data, pos + BitConverter.ToInt32(data, pos + 0x20));
            }
            return ReadAnsi(data, pos + BitConverter.ToInt32(data, pos + 0x10))
                + ReadAnsi(data, pos + BitConverter.ToInt32(data, pos + 0x18));
        }

        private static string ReadAnsi(byte[] data, int start)
        {
            // With no zero byte, IndexOf gives -1, GetString throws, and FromLink returns null.
            int end = Array.IndexOf(data, (byte)0, start);
            return Encoding.Default.GetString(data, start, end - start);
        }

        private static string ReadUnicode(byte[] data, int start)
        {
            int end = start;
            // Walks two bytes at a time to a 0x0000 unit; running past the end of the array
            // throws, and FromLink returns null.
            while (data[end] != 0 || data[end + 1] != 0)
            {
                end += 2;
            }
            return Encoding.Unicode.GetString(data, start, end - start);
        }
    }
}
