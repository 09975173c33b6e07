/*
 * Process-wide pause and abort switch. Workers call IsRunConditionOK between steps; it blocks
 * while Hold has reset the event and returns false once SetAbort has been called.
 */
using System.Threading;

namespace EvriLor.Update.UpdateControl.Util
{
    // 진행 중인 업데이트를 멈추고(Hold) 잇거나(Continue) 중지(Abort)한다.
    public class Interrupter
    {
        private static readonly ManualResetEvent s_running = new ManualResetEvent(true);
        private static volatile bool s_abort = false;

        public static void Hold()
        {
            s_running.Reset();
        }

        public static void Continue()
        {
            s_running.Set();
        }

        public static void SetContinue()
        {
            s_abort = false;
            s_running.Set();
        }

        public static void SetAbort()
        {
            s_abort = true;
            s_running.Set();
        }

        // 멈춰 있으면 풀릴 때까지 기다린 뒤, 중지되지 않았으면 true
        public static bool IsRunConditionOK()
        {
            // SetAbort also sets the event, so a held worker wakes and sees the abort. Continue
            // resumes without clearing an abort, while SetContinue clears it.
            s_running.WaitOne();
            return !s_abort;
        }
    }
}
