/*
 * Serves the macro editor one in-memory workbook, in which a dictionary maps module names to
 * source text. The project tree, function lists, macro list and properties are all rebuilt from
 * that dictionary on each call. AddModule and ChangedContents are the only writers. The other
 * lookups index by module name and ignore the project name, so a name never added throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using ValsaTia;
using ValsaTia.Models.Js;

namespace ValsaTiaHost
{
    /// <summary>One workbook, "Book1", whose modules live in memory.</summary>
    internal class BookAdapter : IIDEAdapter
    {
        private const string BOOK = "Book1";
        /// <summary>
        /// Starts with one module, Module1, so the editor has a macro to show at once.
        /// </summary>
        private readonly Dictionary<string, string> m_Modules = new Dictionary<string, string>
        {
            { "Module1", "Sub Hello()\r\n    MsgBox \"Hello\"\r\nEnd Sub\r\n" }
        };

        public AppInfo GetAppInfo()
        {
            // Every module, class modules included, becomes a child node with id "Book1:<name>",
            // type 1 and folder 0.
            var modules = m_Modules.Keys.Select(name => new Node { id = BOOK + ":" + name, name = name, code = name, type = 1, folder = 0 });
            return new AppInfo
            {
                appName = "ValsaTiaHost",
                appPath = AppDomain.CurrentDomain.BaseDirectory,
                appVersion = "1.0",
                folderName = new[] { "Modules" },
                nodes = new[] { new Node { id = BOOK, name = BOOK, code = BOOK, nodes = modules.ToArray() } }
            };
        }

        public long GetLcid() { return CultureInfo.CurrentUICulture.LCID; }
        public String GetCopyright() { return "Copyright (C) ValsaTiaHost"; }
        public Object GetProjectTitle(String projectName) { return projectName; }
        public void ChangeActiveProject(String projectName) { Console.WriteLine("active project: " + projectName); }
        public void ShowHide(bool isVisible) { Console.WriteLine("editor visible: " + isVisible); }
        public void OnClose() { Application.Current.Shutdown(); }
        public void OnShowApp() { Console.WriteLine("back to the workbook"); }
        public void OnHelp() { Console.WriteLine("help"); }
        public void MessageBox(String title, String text, int type) { System.Windows.MessageBox.Show(text, title); }
        public void RunMacro(String book, String macro, String module) { Console.WriteLine("run " + book + "!" + module + "." + macro); }

        public Object AddModule(String projectName, int moduleType)
        {
            // The name comes from the count: with only Module1 present, type 2 gives "Class2" and
            // any other type gives "Module2".
            string name = (moduleType == 2 ? "Class" : "Module") + (m_Modules.Count + 1);
            m_Modules[name] = string.Empty;
            return name;
        }

        /// <summary>
        /// The indexer adds a name it does not know, so content for an unseen module is kept too.
        /// </summary>
        public void ChangedContents(String projectName, String moduleName, String code) { m_Modules[moduleName] = code; }

        public FunctionItem[] GetModuleFunctionList(String projectName, String moduleName)
        {
            // Group 1 is the optional Private, group 2 is the keyword, group 3 is the name. For
            // example, "    Private Function Add(" gives Add, with isSub false and isPublic false.
            return Regex.Matches(m_Modules[moduleName], @"^\s*(Private\s+)?(Sub|Function)\s+(\w+)", RegexOptions.Multiline).Cast<Match>()
                .Select(m => new FunctionItem { name = m.Groups[3].Value, className = moduleName, isSub = m.Groups[2].Value == "Sub", isPublic = !m.Groups[1].Success })
                .ToArray();
        }

        public SourceObject GetSourceCode(String projectName, String moduleName)
        {
            return new SourceObject { code = m_Modules[moduleName], funcs = GetModuleFunctionList(projectName, moduleName) };
        }

        public MacroList GetMacroList()
        {
            // Only public Subs count as macros; the starting book yields one, Book1 / Module1 /
            // Hello.
            var macros = m_Modules.Keys.SelectMany(module => GetModuleFunctionList(BOOK, module)
                .Where(f => f.isSub && f.isPublic).Select(f => new MacroItem { book = BOOK, module = module, macro = f.name }));
            return new MacroList { macroList = macros.ToArray() };
        }

        public Property GetProperty(String projectName, String moduleName)
        {
            var items = new Dictionary<string, object> { { "Name", new PropertyItem { category = "Misc", type = "string", value = moduleName } } };
            return new Property { className = "Module", name = moduleName, properties = items };
        }

        public bool CheckPassword(String projectName, String password) { return false; }
        public bool HasPassword(String projectName) { return false; }
        /// <summary>
        /// A letter followed by up to 254 word characters, at most 255 in all: "Sum_1" passes,
        /// "1Sum" does not.
        /// </summary>
        public bool IsValidIdentifier(String name) { return Regex.IsMatch(name, @"^[A-Za-z]\w{0,254}$"); }
    }
}
