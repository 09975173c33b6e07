/*
 * One shared instance hands engine results and states to Notify subscribers as
 * UpdateControlEventArgs; EnableEvent(false) silences it without unsubscribing anyone.
 */
namespace EvriLor.Update.UpdateControl
{
    // 엔진의 알림을 UpdateMain.Notify 로 넘긴다. 사전 리서치 중에는 꺼 둔다.
    public class EventManager
    {
        private static readonly EventManager s_instance = new EventManager();
        private bool m_enable = true;

        public event UpdateMain.Event_Notify Notify;

        public static EventManager GetInstance()
        {
            return s_instance;
        }

        public void EnableEvent(bool enable)
        {
            m_enable = enable;
        }

        public bool IsEnableEvent()
        {
            return m_enable;
        }

        public void RaiseNotifyEvent(UpdateServerResult result, UpdateControlEventArgs.States state)
        {
            // Copied to a local first so an unsubscribe from another thread between the check and
            // the call cannot leave a null handler.
            UpdateMain.Event_Notify handler = Notify;
            if (m_enable && handler != null)
            {
                handler(new UpdateControlEventArgs(result, state));
            }
        }
    }
}
