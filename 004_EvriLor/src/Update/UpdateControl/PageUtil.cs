/*
 * Maps an UpdateServerResult to a localized message and a NoticeMsgBox button set. Messages come
 * from the embedded PageUtil resources, looked up by enum name in Properties.Resources.Culture.
 */
using System;
using System.Resources;

namespace EvriLor.Update.UpdateControl
{
    // 처리 결과를 알림창의 문구와 버튼으로 바꾼다. 문구는 PageUtil.resx 에 결과 이름으로 있다.
    public class PageUtil
    {
        // PageUtil.resx 는 프로젝트 폴더 경로로 이름이 붙어 들어간다 (EvriLor.src.Update.UpdateControl.PageUtil.resources)
        private static readonly ResourceManager s_messages = new ResourceManager(
            Array.Find(typeof(PageUtil).Assembly.GetManifestResourceNames(), name => name.EndsWith(".PageUtil.resources")).Replace(".resources", ""),
            typeof(PageUtil).Assembly);

        public static string ErrorCodeToMessage(UpdateServerResult result)
        {
            // GetString returns null when the resources have no entry for this result name.
            string message = s_messages.GetString(result.ToString(), Properties.Resources.Culture);
            if (message == null)
            {
                // The fallback message is the Error_Default format string filled with the result's
                // name.
                message = string.Format(s_messages.GetString("Error_Default", Properties.Resources.Culture), result);
            }
            return message;
        }

        public static NoticeMsgBox.ButtonType ErrorCodeToButtonType(UpdateServerResult result)
        {
            // Confirmation results get OK/Cancel, retryable errors get Retry/Cancel, the NoAbort
            // variants only Retry, and every other result just OK.
            switch (result)
            {
                case UpdateServerResult.UserAbortCheck:
                case UpdateServerResult.OK_SelfUpdate:
                    return NoticeMsgBox.ButtonType.OKCancel;
                case UpdateServerResult.Error_No_Exit_Update_Target:
                case UpdateServerResult.Error_Excute_IExplore:
                    return NoticeMsgBox.ButtonType.RetryCancel;
                case UpdateServerResult.Error_No_Exit_Update_Target_NoAbort:
                case UpdateServerResult.Error_Excute_IExplore_NoAbort:
                    return NoticeMsgBox.ButtonType.Retry;
                default:
                    return NoticeMsgBox.ButtonType.OK;
            }
        }
    }
}
