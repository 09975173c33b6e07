/*
 * Typed access to the assembly's resources. String properties look up their key through one lazily
 * created ResourceManager, in the language held by Culture. Image properties decode a file
 * embedded under EvriLor.Properties.Images on every access. Culture is read on each call, so
 * changing it affects every later read. Copies taken earlier, such as the shortcut tables that
 * Constants.SetResource fills, keep the old values.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace EvriLor.Properties
{
    /// <summary>
    /// 문자열(Resources.resx, Culture의 언어)과 이미지(Properties/Images, 어셈블리에 포함).
    /// </summary>
    internal partial class Resources
    {
        /// <summary>
        /// Created on the first access to ResourceManager and returned on every later access.
        /// </summary>
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // The base name must match the embedded resources' name, or GetString throws
                    // MissingManifestResourceException for every key; e.g. Version is read from
                    // EvriLor.Properties.Resources or from its satellite for Culture.
                    resourceMan = new ResourceManager("EvriLor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>문자열을 찾을 언어. ThemeInfo.xml의 언어로 App이 정한다.</summary>
        internal static CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;

        /// <summary>
        /// An unknown name gives a null stream, and the Bitmap constructor then throws.
        /// </summary>
        private static Bitmap GetBitmap(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("EvriLor.Properties.Images." + name))
            using (var image = new Bitmap(stream))
            {
                // GDI+ needs a bitmap's source stream for the bitmap's whole life, so a copy is
                // returned, and both the stream and the first bitmap can then be disposed.
                return new Bitmap(image);
            }
        }

        /// <summary>
        /// Each call builds a new Icon from the stream; unlike GetBitmap, no copy is made before
        /// the stream is disposed.
        /// </summary>
        private static Icon GetIcon(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("EvriLor.Properties.Images." + name))
            {
                return new Icon(stream);
            }
        }

        /// <summary>
        /// Each string property looks up its key again on every access. The key is spelled exactly
        /// like the property name, so renaming one means renaming the other. A key missing from
        /// both the culture and the neutral resources gives null.
        /// </summary>
        internal static string ActivityPage_DayHasFile { get { return ResourceManager.GetString("ActivityPage_DayHasFile", Culture); } }
        internal static string ActivityPage_EmptyListView { get { return ResourceManager.GetString("ActivityPage_EmptyListView", Culture); } }
        internal static string ActivityPage_FileNotExist_Panel { get { return ResourceManager.GetString("ActivityPage_FileNotExist_Panel", Culture); } }
        internal static string ActivityPage_SearchBoxHintText { get { return ResourceManager.GetString("ActivityPage_SearchBoxHintText", Culture); } }
        internal static string ActivityPage_UnknownExtension { get { return ResourceManager.GetString("ActivityPage_UnknownExtension", Culture); } }
        internal static string Check_Button { get { return ResourceManager.GetString("Check_Button", Culture); } }
        internal static string HomePage_DesktopShortCutAlreadyExists { get { return ResourceManager.GetString("HomePage_DesktopShortCutAlreadyExists", Culture); } }
        /// <summary>
        /// These HomePage title keys are the same ones Constants.SetResource builds; e.g.
        /// Netffice24 gives HomePage_Netffice24Title.
        /// </summary>
        internal static string HomePage_MalangMalangPlatfomTitle { get { return ResourceManager.GetString("HomePage_MalangMalangPlatfomTitle", Culture); } }
        internal static string HomePage_Netffice24Title { get { return ResourceManager.GetString("HomePage_Netffice24Title", Culture); } }
        internal static string HomePage_ResStr_Error_UnknownDownloadServer { get { return ResourceManager.GetString("HomePage_ResStr_Error_UnknownDownloadServer", Culture); } }
        internal static string HomePage_StartMenuShortCutAlreadyExists { get { return ResourceManager.GetString("HomePage_StartMenuShortCutAlreadyExists", Culture); } }
        internal static string HomePage_TalretecTTTitle { get { return ResourceManager.GetString("HomePage_TalretecTTTitle", Culture); } }
        /// <summary>
        /// The window title and menu strings are also read at call time, so a Culture change shows
        /// on the next read.
        /// </summary>
        internal static string MainWindow_ActivityMenu { get { return ResourceManager.GetString("MainWindow_ActivityMenu", Culture); } }
        internal static string MainWindow_DownloadMenu { get { return ResourceManager.GetString("MainWindow_DownloadMenu", Culture); } }
        internal static string MainWindow_MainMenu { get { return ResourceManager.GetString("MainWindow_MainMenu", Culture); } }
        internal static string MainWindow_Title { get { return ResourceManager.GetString("MainWindow_Title", Culture); } }
        internal static string MainWindow_UpdateMenu { get { return ResourceManager.GetString("MainWindow_UpdateMenu", Culture); } }
        /// <summary>
        /// Each icon property returns a fresh Icon, which the caller owns and must dispose.
        /// </summary>
        internal static Icon MalangMalangPlatfom { get { return GetIcon("MalangMalangPlatfom.ico"); } }
        internal static Icon MalangMalangTalretecTT { get { return GetIcon("MalangMalangTalretecTT.ico"); } }
        internal static Icon Netffice24 { get { return GetIcon("Netffice24.ico"); } }
        internal static string UpdaePage_DownloadProgress_Title { get { return ResourceManager.GetString("UpdaePage_DownloadProgress_Title", Culture); } }
        internal static string UpdaePage_UpdateProgress_Title { get { return ResourceManager.GetString("UpdaePage_UpdateProgress_Title", Culture); } }
        internal static string UpdatePage_AppTitle { get { return ResourceManager.GetString("UpdatePage_AppTitle", Culture); } }
        internal static string UpdatePage_ResStr_ButtonText_Cancel { get { return ResourceManager.GetString("UpdatePage_ResStr_ButtonText_Cancel", Culture); } }
        internal static string UpdatePage_ResStr_ButtonText_No { get { return ResourceManager.GetString("UpdatePage_ResStr_ButtonText_No", Culture); } }
        internal static string UpdatePage_ResStr_ButtonText_Retry { get { return ResourceManager.GetString("UpdatePage_ResStr_ButtonText_Retry", Culture); } }
        internal static string UpdatePage_ResStr_ButtonText_Yes { get { return ResourceManager.GetString("UpdatePage_ResStr_ButtonText_Yes", Culture); } }
        internal static string UpdatePage_ResStr_Error_UnknownUpdateServer { get { return ResourceManager.GetString("UpdatePage_ResStr_Error_UnknownUpdateServer", Culture); } }
        internal static string UpdatePage_ResStr_Message_NotEnoughDiskspace { get { return ResourceManager.GetString("UpdatePage_ResStr_Message_NotEnoughDiskspace", Culture); } }
        internal static string UpdatePage_ResStr_UpdateReady { get { return ResourceManager.GetString("UpdatePage_ResStr_UpdateReady", Culture); } }
        internal static string UpdatePage_Str_PageMessage_Check { get { return ResourceManager.GetString("UpdatePage_Str_PageMessage_Check", Culture); } }
        internal static string UpdatePage_Str_PageMessage_NoUpdate { get { return ResourceManager.GetString("UpdatePage_Str_PageMessage_NoUpdate", Culture); } }
        internal static string UpdatePage_Str_PageMessage_SuccessUpdate { get { return ResourceManager.GetString("UpdatePage_Str_PageMessage_SuccessUpdate", Culture); } }
        internal static string UpdatePage_Str_PageMessage_UpdateExist { get { return ResourceManager.GetString("UpdatePage_Str_PageMessage_UpdateExist", Culture); } }
        internal static string UpdatePage_Str_Question_ContinueUpdate { get { return ResourceManager.GetString("UpdatePage_Str_Question_ContinueUpdate", Culture); } }
        internal static string UpdatePage_Str_UpdateCancel { get { return ResourceManager.GetString("UpdatePage_Str_UpdateCancel", Culture); } }
        internal static string UpdatePage_UpdateButton_Cancel { get { return ResourceManager.GetString("UpdatePage_UpdateButton_Cancel", Culture); } }
        internal static string UpdatePage_UpdateButton_Check { get { return ResourceManager.GetString("UpdatePage_UpdateButton_Check", Culture); } }
        internal static string UpdatePage_UpdateButton_Start { get { return ResourceManager.GetString("UpdatePage_UpdateButton_Start", Culture); } }
        internal static string UpdatePage_UpdateIsRunning { get { return ResourceManager.GetString("UpdatePage_UpdateIsRunning", Culture); } }
        internal static string UpdatePage_UpdateList_Title { get { return ResourceManager.GetString("UpdatePage_UpdateList_Title", Culture); } }
        internal static string UpdatePage_Update_State_Rollback { get { return ResourceManager.GetString("UpdatePage_Update_State_Rollback", Culture); } }
        internal static string Update_Button { get { return ResourceManager.GetString("Update_Button", Culture); } }
        internal static string Version { get { return ResourceManager.GetString("Version", Culture); } }
        /// <summary>
        /// Each bitmap property decodes the PNG again on every access and returns a new Bitmap for
        /// the caller to dispose.
        /// </summary>
        internal static Bitmap titlebutton_close { get { return GetBitmap("titlebutton_close.png"); } }
        internal static Bitmap titlebutton_close_Hover { get { return GetBitmap("titlebutton_close_Hover.png"); } }
        internal static Bitmap titlebutton_help { get { return GetBitmap("titlebutton_help.png"); } }
        internal static Bitmap titlebutton_help_Hover { get { return GetBitmap("titlebutton_help_Hover.png"); } }
        internal static Bitmap titlebutton_min { get { return GetBitmap("titlebutton_min.png"); } }
        internal static Bitmap titlebutton_min_Hover { get { return GetBitmap("titlebutton_min_Hover.png"); } }
    }
}
