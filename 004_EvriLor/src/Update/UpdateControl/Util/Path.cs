/*
 * Static path helpers for the update temp folder, trailing separators and folder checks. The temp
 * folder sits under the user's temp path and holds downloads, logs and rollback records.
 */
using System.IO;

namespace EvriLor.Update.UpdateControl.Util
{
    // 업데이트 임시 폴더와 경로 처리
    public class Path
    {
        private static readonly string DOWNLOAD_TEMP_FOLDER = "TalretecUpdate";

        // 내려받은 파일, 업데이트 로그, 롤백 기록을 두는 폴더
        public static string GetDownloadTempPath()
        {
            return System.IO.Path.Combine(System.IO.Path.GetTempPath(), DOWNLOAD_TEMP_FOLDER);
        }

        public static void AddBackslash(ref string path)
        {
            path = AddBackslash(path);
        }

        public static string AddBackslash(string path)
        {
            // Either separator counts, so "C:/a/" is returned unchanged and "C:\a" becomes
            // "C:\a\".
            if (path.EndsWith("\\") || path.EndsWith("/"))
                return path;
            return path + "\\";
        }

        public static void MakeDirectory(string folder)
        {
            Directory.CreateDirectory(folder);
        }

        // file 이 folder 아래에 있는지
        public static bool IsIncludedPath(string folder, string file)
        {
            if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(file))
                return false;
            // Normalizes to lowercase backslashes with a trailing backslash, so folder "C:\App"
            // matches "c:/app/x.dll" but not "C:\Apps\x.dll". An empty folder or file gives false.
            string dir = AddBackslash(folder.Replace('/', '\\')).ToLowerInvariant();
            return file.Replace('/', '\\').ToLowerInvariant().StartsWith(dir);
        }

        public static void UncheckReadonly(string path, bool recursive)
        {
            if (!Directory.Exists(path))
                return;
            foreach (string file in Directory.GetFiles(path, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            {
                // Clears only the read-only bit; the other attributes stay.
                File.SetAttributes(file, File.GetAttributes(file) & ~FileAttributes.ReadOnly);
            }
        }

        public static void RemoveDirectory(string path, bool recursive)
        {
            // A missing folder is ignored.
            if (Directory.Exists(path))
                Directory.Delete(path, recursive);
        }
    }
}
