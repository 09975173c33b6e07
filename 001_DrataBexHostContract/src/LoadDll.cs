/*
 * Loads a host plugin assembly from a given folder, creates a fixed class from it and calls its
 * Init method. Call initialize first: it sets isSupported, and getInstance returns null until
 * loading has succeeded.
 */
using System;
using System.IO;
using System.Reflection;

namespace DrataBex.Host.Contract
{
    public delegate bool Init();

    public class LoadDll
    {
        private object m_cls_instance;
        /// <summary>
        /// Becomes true only after initialize has both loaded the class and run init without an
        /// exception.
        /// </summary>
        public bool isSupported;

        private bool loadLibrary(string parentsPath)
        {
            try
            {
                // The folder and file name are joined without a separator, so parentsPath must end
                // with one, e.g. "C:\\App\\".
                string path = parentsPath + dll_name;
                if (!File.Exists(path)) return false;

                Assembly assembly = Assembly.LoadFrom(path);
                if (assembly == null) return false;

                foreach (Type type in assembly.GetExportedTypes())
                {
                    if (type.FullName.Equals(cls_name))
                    {
                        try
                        {
                            // Needs a public parameterless constructor. If it throws, the instance
                            // stays null and loadLibrary returns false.
                            m_cls_instance = type.GetConstructor(new Type[] { }).Invoke(new object[] { });
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                if (m_cls_instance == null) return false;
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        private string dll_name = "DrataBex.HostLib.dll";
        private string cls_name = "DrataBex.HostLib.NetworkHost";

        public bool initialize(string parentsPath)
        {
            // init runs only after loadLibrary succeeds, which means m_cls_instance is not null
            // there. Exceptions from init are not caught and pass to the caller.
            this.isSupported = this.loadLibrary(parentsPath);
            if (this.isSupported)
                this.isSupported = this.init();
            return this.isSupported;
        }

        private bool init()
        {

            MethodInfo method = m_cls_instance.GetType().GetMethod("Init");
            
            if (method != null)
            {
                // Binding with a null target fits only a static, parameterless Init that returns
                // bool. The bool result is ignored, and init returns true whether or not Init
                // exists.
                Init _init = (Init)Delegate.CreateDelegate(typeof(Init), null, method);
                _init();
            }

            return true;
        }

        public object getInstance()
        {
            return m_cls_instance;
        }
    }
}
