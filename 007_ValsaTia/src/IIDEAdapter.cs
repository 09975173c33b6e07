using System;
using ValsaTia.Models.Js;

namespace ValsaTia
{
    /// <summary>
    /// What the office app hands to <see cref="IDE"/>: the editor asks it for its projects, modules and macros,
    /// and tells it what the user did on the page.
    /// </summary>
    public interface IIDEAdapter
    {
        AppInfo GetAppInfo();
        long GetLcid();
        String GetCopyright();
        Object GetProjectTitle(String projectName);
        void ChangeActiveProject(String projectName);
        void ShowHide(bool isVisible);
        void OnClose();
        void OnShowApp();
        void OnHelp();
        void MessageBox(String title, String text, int type);
        void RunMacro(String book, String macro, String module);
        Object AddModule(String projectName, int moduleType);
        void ChangedContents(String projectName, String moduleName, String code);
        FunctionItem[] GetModuleFunctionList(String projectName, String moduleName);
        SourceObject GetSourceCode(String projectName, String moduleName);
        MacroList GetMacroList();
        Property GetProperty(String projectName, String moduleName);
        bool CheckPassword(String projectName, String password);
        bool HasPassword(String projectName);
        bool IsValidIdentifier(String name);
    }
}
