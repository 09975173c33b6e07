/*
 * Loads HwpCtrlProxy.dll from the folder of the executing assembly, creates its
 * HwpCtrl.HwpCtrlProxy type, and forwards calls to that one instance through cached reflection
 * handles. LoadProxy must run first: it fills the instance and every MethodInfo, then calls Init
 * with the manager. The other methods invoke those handles on the same instance.
 */
namespace HwpCtrl
{
    using System;
    using System.Reflection;

    public class HwpCtrlProxyLoader : MarshalByRefObject
    {
        private object m_CtrlProxy;
        private MethodInfo m_InitMethod;
        private MethodInfo m_ExitMethod;

        private MethodInfo m_InitXControlManagerMethod; 
        private MethodInfo m_GetOfficeFrameSiteCliMethod;
        private MethodInfo m_GetXControlManagerMethod;

		private MethodInfo m_SetOwnerMethod;


        public HwpCtrlProxyLoader()
            : base()
        {
        }

        public override object InitializeLifetimeService()
        {
            // Returning null gives the remoting lease no expiry, so a reference held from another
            // application domain does not lapse.
            return null;
        }

        public void LoadProxy(object manager)
        {
            string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // Keeps everything up to and including the last separator, so "C:\app\HwpCtrl.dll"
            // becomes "C:\app\".
            path = path.Substring(0, path.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
            path += "HwpCtrlProxy.dll";
            System.Reflection.Assembly asm = System.Reflection.Assembly.LoadFrom(path);

            System.Type proxy = asm.GetType("HwpCtrl.HwpCtrlProxy");
            this.m_CtrlProxy = System.Activator.CreateInstance(proxy);
            this.m_InitMethod = proxy.GetMethod("Init");
            this.m_ExitMethod = proxy.GetMethod("Exit");

            this.m_InitXControlManagerMethod = proxy.GetMethod("InitXControlManager");
            this.m_GetOfficeFrameSiteCliMethod = proxy.GetMethod("GetOfficeFrameSiteCli");
            this.m_GetXControlManagerMethod = proxy.GetMethod("GetXControlManager");

			this.m_SetOwnerMethod = proxy.GetMethod("SetOwner");

            // Init is called only after every handle has been cached.
            this.m_InitMethod.Invoke(this.m_CtrlProxy, new object[] { manager });
        }

        public void Unload()
        {
            // Depends on LoadProxy having set the instance and handle.
            this.m_ExitMethod.Invoke(this.m_CtrlProxy, null);
        }

        public void InitXControlManager()
        {
            this.m_InitXControlManagerMethod.Invoke(this.m_CtrlProxy, null );
        }

        public object GetOfficeFrameSiteCli()
        { 
            return this.m_GetOfficeFrameSiteCliMethod.Invoke(this.m_CtrlProxy, null );
        }

        public object GetXControlManager()
        { 
            return this.m_GetXControlManagerMethod.Invoke(this.m_CtrlProxy, null );
        }

		public void SetOwner(IntPtr owner)
		{
            // The handle is boxed into the argument array for Invoke.
            this.m_SetOwnerMethod.Invoke(this.m_CtrlProxy, new object[] { owner });
		}
    }
}
