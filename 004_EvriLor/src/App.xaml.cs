/*
 * Chooses the resource culture at application start. It first sets the install path, then reads a
 * culture name from ThemeInfo.xml, preferring the copy under the user's application data folder
 * over the one in the install bin folder. If reading fails, it uses ko-KR. The name is then mapped
 * onto Properties.Resources.Culture, with unknown names falling back to en-US.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;

namespace EvriLor
{
    public partial class App : Application
    {
        
        private App()
        {
            Constants.SetInstallPath();

            //Get Language Information From ThemeInfo.xml
            String CultureName = "";

            // The culture name is passed by ref; a false return, meaning no install path or any
            // load or parse error, resets it to ko-KR.
            if (!Get_CultureName_from_ThemeInfoXml(ref CultureName))
            {
                CultureName = "ko-KR";
            }
            
            switch (CultureName)
            {
                case "ko-KR":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("ko-KR");
                    break;

                case "en-US":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("en-US");
                    break;

                case "ar-SA":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("ar-SA");
                    break;

                case "zh-CN":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("zh-CN");
                    break;

                case "zh-TW":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("zh-TW");
                    break;

                case "de-DE":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("de-DE");
                    break;

                case "ja-JP":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("ja-JP");
                    break;

                case "pt-BR":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("pt-BR");
                    break;

                case "ru-RU":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("ru-RU");
                    break;

                // The theme name es-XL is not a CultureInfo name the code passes through; it
                // selects the es-AR resources.
                case "es-XL":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("es-AR");
                    break;

                case "nl-NL":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("nl-NL");
                    break;

                case "fr-FR":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("fr-FR");
                    break;

                case "en-GB":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("en-GB");
                    break;

                case "es-ES":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("es-ES");
                    break;

                case "pl-PL":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("pl-PL");
                    break;

                case "it-IT":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("it-IT");
                    break;

                case "vi-VN":
                    EvriLor.Properties.Resources.Culture = new CultureInfo("vi-VN");
                    break;

                // Any name not listed above, including an empty attribute value, selects en-US.
                default:
                    EvriLor.Properties.Resources.Culture = new CultureInfo("en-US");
                    break;
            }
        }

        private bool Get_CultureName_from_ThemeInfoXml(ref String CultureName)
        {
            // Without an install path neither ThemeInfo.xml location can be built, so the caller
            // falls back to ko-KR.
            if (Constants.GetInstallPath() == null)
            {
                return false;
            }

            var doc = new System.Xml.XmlDocument();
            // With no XmlResolver, the loader does not fetch external resources such as DTDs
            // referenced by the file.
            doc.XmlResolver = null;

            try
            {
                //ApplicationData에 ThemeInfo가 있으면 ApplicationData의 정보를,
                //없으면 Bin폴더에 있는 ThemeInfo의 언어 정보를 설정한다.
                bool existInAppData = false;

                String appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                // The application-data copy is used only when both its folder and the file exist;
                // otherwise the install copy is loaded.
                if (Directory.Exists(appDataPath + Constants.GetAppdataCommonPath()) && File.Exists(appDataPath + Constants.GetAppdataCommonPath() + "\\ThemeInfo.xml"))
                {
                    doc.Load(appDataPath + Constants.GetAppdataCommonPath() + "\\ThemeInfo.xml");
                    existInAppData = true;
                }

                if (!existInAppData)
                {
                    doc.Load(Constants.GetInstallPath() + Constants.GetBinThemeInfoPath());
                }


                // Each CultureName element under /root/Default/ThemeInfo is read, and every
                // attribute value is assigned in turn, so the last attribute of the last matching
                // node wins.
                var nodeList = doc.SelectNodes("/root/Default/ThemeInfo/CultureName");


                foreach (XmlNode node in nodeList)
                {
                    foreach (XmlAttribute att in node.Attributes)
                    {
                        CultureName = att.Value;
                    }
                }
            }
            catch (Exception)
            {
                // Missing files, malformed XML or path errors all end up here, so the caller falls
                // back to ko-KR.
                return false;
            }

            // True is returned even when no CultureName node matched; CultureName then keeps its
            // value from the caller.
            return true;
        }
    }
}
