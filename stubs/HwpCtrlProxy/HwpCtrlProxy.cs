/*
 * Stand-in for HwpCtrlProxy.dll, the native control's side that HwpCtrlProxyLoader loads. It keeps
 * what it is handed and gives it back.
 */
using System;

namespace HwpCtrl
{
    public class HwpCtrlProxy
    {
        private object m_Manager;
        private IntPtr m_Owner;
        private object m_XControlManager;
        private object m_OfficeFrameSiteCli;

        public void Init(object manager)
        {
            m_Manager = manager;
            m_OfficeFrameSiteCli = manager;
        }

        public void Exit()
        {
            m_Manager = null;
            m_XControlManager = null;
            m_OfficeFrameSiteCli = null;
        }

        public void InitXControlManager()
        {
            m_XControlManager = m_Manager;
        }

        public object GetOfficeFrameSiteCli()
        {
            return m_OfficeFrameSiteCli;
        }

        public object GetXControlManager()
        {
            return m_XControlManager;
        }

        public void SetOwner(IntPtr owner)
        {
            m_Owner = owner;
        }
    }
}
