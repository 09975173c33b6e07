/*
 * Registry paths, web addresses, a download folder and two parallel shortcut tables, one for
 * essential apps and one for tools. SetInstallPath must run before either GetInstallPath gives a
 * real folder. SetResource fills the shortcut names and tooltips in the current
 * Properties.Resources.Culture, so it must run again after the culture changes. GetBrowserPath
 * reads the default browser through the same RegGetString wrapper.
 */
using System;
using Microsoft.Win32;
using EvriLor.Update.UpdateControl;

namespace EvriLor
{
    /// <summary>
    /// 설치 경로, 테마 경로, 레지스트리 이름, 바로가기 표.
    /// </summary>
    public partial class Constants
    {
        // 앱 설치 경로 (제품 설치 경로와 업데이트 정보의 이름은 Update/UpdateControl/Constants.Update.cs)
        public const string regNetfficeInstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\DramezaSpace.exe";
        public const string regWepublInstallPath = @"Applications\Wepubl.exe\shell\open\command";
        public const string regTalkafeInstallPath = @"Software\Drameza\Talkafe";

        public const string MalangMalangDramezaSpaceUrl = "https://space.drameza.com/";
        public const string MalangMalangTalretecTTUrl = "https://tt.drameza.com/";
        public const string MalangMalangPlatfomUrl = "https://malangmalang.drameza.com/";

        /// <summary>
        /// The roaming application data folder plus Drameza\HOffice110\AppDownload, fixed when the
        /// class is first used.
        /// </summary>
        public static readonly string AppDownloadDir = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Drameza", "HOffice110", "AppDownload");

        public static bool IsNetfficeInstalled = false;

        // 바로가기 표: 호스트의 SelectIndex 1xx = 기본 앱, 2xx = 도구 (이름과 설명은 HomePage_<리소스>Title/ToolTip)
        public static readonly string[] EssentialAppsPath = { "Hwp.exe", "HCell.exe", "HShow.exe", "Hword.exe", "DramezaSpace.exe" };
        /// <summary>
        /// Must keep the same length and order as EssentialAppsPath: entry i gives the resource
        /// keys for the exe at index i.
        /// </summary>
        private static readonly string[] EssentialAppsResource = { "Hwp", "HCell", "HShow", "Hword", "Netffice24" };
        /// <summary>
        /// Sized from the path tables and filled only by SetResource, so the entries are null
        /// before it runs.
        /// </summary>
        public static string[] EssentialAppsToolTip = new string[EssentialAppsPath.Length];
        public static string[] EssentialShortCutName = new string[EssentialAppsPath.Length];
        public static readonly string[] ToolsAppsPath = { "Wepubl.exe", "Talkafe.exe", "SmartInput.exe", "MalangMalangTalretecTT.exe", "MalangMalangPlatfom.exe" };
        private static readonly string[] ToolsAppsResource = { "Wepubl", "Talkafe", "SmartInput", "TalretecTT", "MalangMalangPlatfom" };
        public static string[] ToolsAppsToolTip = new string[ToolsAppsPath.Length];
        public static string[] ToolsShortCutName = new string[ToolsAppsPath.Length];

        /// <summary>
        /// Null until SetInstallPath reads a non-empty value; a later failed read keeps the old
        /// value.
        /// </summary>
        private static string installPath = null;

        /// <summary>설치 경로를 레지스트리에서 읽어 둔다.</summary>
        public static void SetInstallPath()
        {
            string path = null;
            if (RegGetString(Registry.LocalMachine, regInstallPath_2020, "path", ref path) && !string.IsNullOrEmpty(path))
            {
                // Adds a trailing backslash so relative parts can be appended; e.g. C:\Office
                // becomes C:\Office\.
                installPath = path.EndsWith("\\") ? path : path + "\\";
            }
        }

        /// <summary>제품 설치 경로. 설치 정보가 없으면 null.</summary>
        public static string GetInstallPath()
        {
            return installPath;
        }

        /// <summary>앱 실행 파일이 있는 폴더.</summary>
        public static string GetInstallPath(string AppsPath)
        {
            // With no install path, the null concatenates as empty, and the result is just
            // HOffice110\Bin\.
            return GetInstallPath() + @"HOffice110\Bin\";
        }

        public static string GetBinThemeInfoPath()
        {
            return @"HOffice110\Bin\ThemeInfo.xml";
        }

        public static string GetAppdataCommonPath()
        {
            // Starts with a backslash, so it is appended by concatenation; Path.Combine would drop
            // the left part when the right part is rooted.
            return @"\Drameza\HOffice110\Common";
        }

        /// <summary>현재 언어의 문자열로 바로가기 이름과 설명을 채운다.</summary>
        public static void SetResource()
        {
            var res = Properties.Resources.ResourceManager;
            var culture = Properties.Resources.Culture;
            for (int i = 0; i < EssentialAppsPath.Length; i++)
            {
                string app = EssentialAppsResource[i];
                // GetString returns null when the key is missing in the culture and in its
                // fallbacks.
                EssentialShortCutName[i] = res.GetString("HomePage_" + app + "Title", culture);
                EssentialAppsToolTip[i] = res.GetString("HomePage_" + app + "ToolTip", culture);
            }
            for (int i = 0; i < ToolsAppsPath.Length; i++)
            {
                string app = ToolsAppsResource[i];
                ToolsShortCutName[i] = res.GetString("HomePage_" + app + "Title", culture);
                ToolsAppsToolTip[i] = res.GetString("HomePage_" + app + "ToolTip", culture);
            }
        }

        public static bool RegGetString(RegistryKey key, string subKey, string name, ref string retValue)
        {
            return UpdateMain.RegGetString(key, subKey, name, ref retValue);
        }

        /// <summary>기본 웹 브라우저 실행 파일 경로. 없으면 null.</summary>
        public static string GetBrowserPath()
        {
            string progId = null;
            string command = null;
            if (RegGetString(Registry.CurrentUser, @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice", "ProgId", ref progId))
            {
                // The empty name reads the key's default value, which is the command under
                // HKCR\<ProgId>\shell\open\command.
                RegGetString(Registry.ClassesRoot, progId + @"\shell\open\command", "", ref command);
            }
            // Falls back to the http class when there is no user choice or its command could not
            // be read.
            if (command == null)
            {
                RegGetString(Registry.ClassesRoot, @"http\shell\open\command", "", ref command);
            }
            if (string.IsNullOrEmpty(command))
            {
                return null;
            }

            command = command.Trim();
            if (command.StartsWith("\""))
            {
                // Quoted form: the path lies between the first two quotes, e.g. "C:\B\b.exe" --url
                // "%1" gives C:\B\b.exe; with no closing quote, everything after the opening quote
                // is used.
                int end = command.IndexOf('"', 1);
                return end > 0 ? command.Substring(1, end - 1) : command.Substring(1);
            }
            int exe = command.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            // Unquoted form: cut right after the first .exe, e.g. C:\B\b.exe %1 gives C:\B\b.exe;
            // with no .exe, or .exe at position 0, the whole trimmed command is returned.
            return exe > 0 ? command.Substring(0, exe + 4) : command;
        }
    }
}
