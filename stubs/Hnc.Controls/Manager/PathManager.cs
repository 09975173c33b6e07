/*
 * Stand-in for Hnc.Controls.Manager.PathManager of the frame library: the folders a program's
 * user-interface files (dialog files, strings, images, help) are read from: ux/ beside the program.
 */
using System;
using System.IO;

namespace Hnc.Controls.Manager
{
    public partial class PathManager
    {
        /// <summary>The ux folder, ending with a separator.</summary>
        public string DefaultAppUxXmlDir
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ux") + Path.DirectorySeparatorChar; }
        }

        public string ImageDir
        {
            get { return DefaultAppUxXmlDir + "Image" + Path.DirectorySeparatorChar; }
        }

        public string HelpDir
        {
            get { return DefaultAppUxXmlDir + "help" + Path.DirectorySeparatorChar; }
        }
    }
}
