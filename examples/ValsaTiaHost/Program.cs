using System;
using ValsaTia;

namespace ValsaTiaHost
{
    /// <summary>
    /// The office app's part: it hands its adapter to the macro editor and shows it. With no WPF application in
    /// this process the editor runs its own until it is closed.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            var ide = new IDE(new BookAdapter());
            ide.Visible = true;
        }
    }
}
