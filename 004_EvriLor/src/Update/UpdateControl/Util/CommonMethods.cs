/*
 * Static helpers that pick product text according to the UI language. The update-info address
 * comes from the list XML, or failing that from the product's registry key. Names and {lang}
 * placeholders follow CultureInfo.CurrentUICulture.
 */
using System.Collections;
using System.Globalization;
using Microsoft.Win32;

namespace EvriLor.Update.UpdateControl.Util
{
    public class CommonMethods
    {
        // 제품의 업데이트 안내 주소: 목록 캐비닛(hupdate.cab)을 읽었으면 그 XML 의 값, 아니면 제품 키의 UpdateInfoUrl
        public static void GetUpdateInfoUri(string updateInfoFileName, string product, ArrayList updateItemList, ref string updateInfoUri)
        {
            string uri = XmlManager.getAttribute("Main/Product/" + product, "UpdateInfoUrl", updateInfoFileName);
            // An empty XML value falls back to the UpdateInfoUrl registry value; if that is
            // missing too, the result is empty.
            if (uri.Length == 0)
            {
                RegistryKey key = null;
                RegistryConfig.OpenUpdateHKLM(ref key, product);
                if (key != null)
                {
                    object value = key.GetValue("UpdateInfoUrl");
                    uri = value == null ? string.Empty : value.ToString();
                    key.Close();
                }
            }
            updateInfoUri = uri;
        }

        // 주소의 {lang} 을 화면 언어로 바꾼다.
        public static string SelectInfoUriLanguage(string uri)
        {
            // With an English UI, ".../{lang}/notice" becomes ".../en/notice"; every occurrence is
            // replaced.
            return uri.Replace("{lang}", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
        }

        // 한국어가 아니면 언어별 이름(ProductName_en, Name_en)을 먼저 읽는다.
        public static void SelectRegValName(ref string regValName, ref string xmlname)
        {
            string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // With a Korean UI both names stay as given; with a Japanese UI, "ProductName" becomes
            // "ProductName_ja".
            if (language == "ko")
                return;
            regValName = regValName + "_" + language;
            xmlname = xmlname + "_" + language;
        }
    }
}
