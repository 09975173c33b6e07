using System;
using System.IO;

namespace DrataBex.Agent
{
    public class Utility
    {
        /// <summary>
        /// The folder where a host app picks up what the phone sent it (SmartInput's default folder).
        /// </summary>
        public static string getApplicationFolder(string app)
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                + Path.DirectorySeparatorChar + "Fabrikam" + Path.DirectorySeparatorChar + app;
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            return folder + Path.DirectorySeparatorChar;
        }
    }
}
