/*
 * Stand-in for Hnc.Controls.HelpUtil of the frame library: opens the program's help page
 * (help/<AppName>.html in its ux folder) with the shell.
 */
using System.Diagnostics;
using System.IO;
using Hnc.Configuration;

namespace Hnc.Controls
{
    public static partial class HelpUtil
    {
        /// <param name="helpFile">page in the help folder; null for the program's own page</param>
        /// <param name="topic">anchor in the page; null for its top</param>
        public static void DoHelp(Engine engine, string helpFile, string topic)
        {
            string path = Path.Combine(engine.PathManager.HelpDir, helpFile ?? ProductInfo.AppName + ".html");
            if (!File.Exists(path))
                return;
            string uri = new System.Uri(path).AbsoluteUri + (topic == null ? "" : "#" + topic);
            Process.Start(new ProcessStartInfo(uri) { UseShellExecute = true });
        }
    }
}
