/*
 * Starts the agent's main window on an STA thread, with resources for the culture name ThemeInfo
 * reports.
 */
using System;
using System.Windows.Forms;

namespace DrataBex.Agent
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            ResourceManager resource = new ResourceManager(new ThemeInfo().GetCultureName());
            Application.Run(new MainFrame(resource));
        }
    }
}
