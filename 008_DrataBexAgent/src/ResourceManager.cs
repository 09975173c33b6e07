/*
 * Looks up interface texts by integer ID in one of two languages. ResourceManager is built with a
 * culture name, or with null to use the current UI culture, and holds a fixed table from IDs to
 * StringRes pairs. GetString picks the first text of a pair for "ko-KR" and the second text for
 * every other culture.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

namespace DrataBex.Agent
{
    public class ResourceManager
    {
        private const int ID_BASE                      = 10012; // Resource Manager's string base number
        public  const int ID_TOOLTIP_SUMMARY           = ( ID_BASE +   0 ); // 10012
        public  const int ID_TOOLTIP_MENU_INIT_CONNECT = ( ID_BASE +   1 ); // 10013
        public  const int ID_TOOLTIP_MENU_APP_INFORMATION = ( ID_BASE + 2 ); // 10014
        public  const int ID_TOOLTIP_MENU_APP_EXIT     = ( ID_BASE +   3 ); // 10015
        public  const int ID_TOOLTIP_MENU_APP_AUTO_RUN_WHEN_WINDOW_START = ( ID_BASE + 4 ); // 10016
        public  const int ID_TOOLTIP_MENU_APP_AUTO_RUN_WHEN_OFFICE_START = ( ID_BASE + 5 ); // 10017
        public  const int ID_TOOLTIP_MENU_APP_OWNER    = ( ID_BASE +   6 ); // 10018
        public  const int ID_TOOLTIP_MENU_APP_NAME     = ( ID_BASE +   7 ); // 10019
        public  const int ID_TOOLTIP_MENU_APP_AUTH_DIALOG_SUMMARY = ( ID_BASE + 8 ); // 10020
        /// <summary>
        /// Each ID maps to a pair whose first text is Korean and whose second is English. The
        /// summary text holds a {0} placeholder that the caller fills in after lookup.
        /// </summary>
        Dictionary<int, StringRes> mStringRes = new Dictionary<int, StringRes>()
        {
            { ID_TOOLTIP_SUMMARY,           new StringRes("zenmerio 툴즈 실행에 필요한 Windows 에이전트 {0}",  "Windows agent required to run Drameza Tools {0}")},
            { ID_TOOLTIP_MENU_INIT_CONNECT, new StringRes("연결 초기화",     "Initialize Connection")},
            { ID_TOOLTIP_MENU_APP_INFORMATION,new StringRes("정보",          "Information")},
            { ID_TOOLTIP_MENU_APP_EXIT,     new StringRes("끝",              "Exit")},
            { ID_TOOLTIP_MENU_APP_AUTO_RUN_WHEN_WINDOW_START,new StringRes("윈도우 실행 시 자동으로 실행", "AutoRun when Windows Starts")},
            { ID_TOOLTIP_MENU_APP_AUTO_RUN_WHEN_OFFICE_START,new StringRes("한컴오피스 실행 시 자동 실행", "AutoRun when Drameza Office Starts")},
            { ID_TOOLTIP_MENU_APP_OWNER,    new StringRes("(관리자)",        "(Administrator)")},
            { ID_TOOLTIP_MENU_APP_NAME,     new StringRes("zenmerio 툴즈 에이전트", "Drameza Tools Agent")},
            { ID_TOOLTIP_MENU_APP_AUTH_DIALOG_SUMMARY,new StringRes("관리자 권한으로 실행시 정상동작하지 않을 수 있습니다. 계속하시겠습니까?", "Running as administrator may not work properly. Do you want to continue?")},
        };

        /// <summary>
        /// This is only the field's initial value; the constructor always overwrites it.
        /// </summary>
        string mCultureName = "en-US";

        public ResourceManager(string cultureName)
        {
            // A null name means the thread's current UI culture, read once here. Later changes to
            // that culture do not affect this instance.
            if (cultureName == null)
            {
                mCultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;
            } else
            {
                mCultureName = cultureName;
            }

            Console.WriteLine("mCultureName = " + mCultureName);
        }

        int getCultureIndex()
        {
            // Only the exact name "ko-KR" selects index 0. "ko", "en-US" or any other name selects
            // index 1, the English text.
            return mCultureName.Equals("ko-KR") ? 0 : 1;
        }

        public string GetString(int StringId)
        {
            try {
                // An ID without an entry, or an exception while reading, returns an empty string
                // and never null.
                if (mStringRes.ContainsKey(StringId))
                {
                    return mStringRes[StringId].GetString(getCultureIndex());
                }
            } catch (Exception ex)
            {
                Console.WriteLine("getString:" + ex);
            }
            return "";
        }

        public class StringRes
        {
            /// <summary>
            /// There are always exactly two slots: index 0 holds the Korean text and index 1 the
            /// English text.
            /// </summary>
            private string[] mString = new string[2];

            public StringRes(string korStr, string engStr)
            {
                mString[0] = korStr;
                mString[1] = engStr;
            }

            public string GetString(int index)
            {
                // Any index other than 0, including a negative one, returns the second text.
                return index == 0 ? mString[0] : mString[1];
            }
        }
    }
}
