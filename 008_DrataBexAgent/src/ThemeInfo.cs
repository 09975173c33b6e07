/*
 * Reads a culture name from an XML theme file in the user's roaming application data, under a
 * folder named by VersionName. ThemeInfoPath is the per-user file and DefaultThemeInfoPath is a
 * copy beside the executable. GetCultureName seeds the per-user file from the default when only
 * the default exists, then reads the value attribute of the CultureName element. An unreadable
 * file, or a missing element or attribute, yields null.
 */
using System;
using System.IO;
using System.Xml;
using System.Reflection;

namespace DrataBex.Agent
{
    sealed class ThemeInfo
    {
        #region Constant Variables
        const string VersionName = "110";
        #endregion
        
        #region Properties
        string exeDir;
        /// <summary>
        /// The directory is computed once from the executing assembly's location, falling back to
        /// the app domain base directory. The getter ensures it ends in a backslash. The setter
        /// ignores empty or nonexistent directories.
        /// </summary>
        string ExeDir
        {
        	get
        	{
        		if(exeDir != null)
        			return exeDir;
        		
        		exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        		
        		if (string.IsNullOrEmpty(exeDir))
        		{
        			exeDir = AppDomain.CurrentDomain.BaseDirectory;
        		}
        		if (exeDir[exeDir.Length -1] != '\\')
        		{
        			exeDir += "\\";
        		}
        		
        		return exeDir;
        	}
        	set
        	{
        		if(string.IsNullOrEmpty(value) || !Directory.Exists(value))
        			return;
        		
        		exeDir = value;
        	}
        }
        
        string DefaultThemeInfoPath
        {
            get
            {
                return ExeDir + @"\themeInfo.xml";
            }
        }

        string ThemeInfoPath
        {
            get
            {
                // DoNotVerify returns the roaming folder path even if that folder does not exist
                // yet. GetCultureName creates the target directory before copying.
                return string.Format(@"{0}\HNC\User\Common\{1}\themeInfo.xml",
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify),
                    VersionName);
            }
        }
        #endregion

        #region Public Functions
        public string GetCultureName()
        {
            // The default file is copied only when the per-user file is missing, so an existing
            // user file is never overwritten. If neither file exists, Load below fails and null is
            // returned.
            if (!File.Exists(ThemeInfoPath) && File.Exists(DefaultThemeInfoPath))
            {
                var destDir = Path.GetDirectoryName(ThemeInfoPath);
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }

                File.Copy(DefaultThemeInfoPath, ThemeInfoPath);
            }

            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(ThemeInfoPath);
            }
            catch (Exception)
            {
                return null;
            }

            string cultureName = null;
            if (xmlDoc.DocumentElement != null)
            {
                // The XPath matches a CultureName under ThemeInfo under any Default element. A
                // missing node or value attribute leaves cultureName null.
                XmlNode cultureNode = xmlDoc.DocumentElement.SelectSingleNode("//Default/ThemeInfo/CultureName");                

                if (cultureNode != null && cultureNode.Attributes["value"] != null)
                    cultureName = cultureNode.Attributes["value"].Value;
            }

            return cultureName;
        }
        #endregion
    }
}
