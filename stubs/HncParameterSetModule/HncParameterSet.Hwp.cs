// Stand-in for the maker's HncParameterSetModule: a parameter set (item id -> value or sub-set).
// Its native side is one pointer-sized word holding a handle to the set, which the engine stand-ins read and fill.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace HncParameterSetModule
{
    public partial class HncParameterSet
    {
        private readonly Dictionary<int, object> m_Items = new Dictionary<int, object>();
        private IntPtr m_Native;

        public IntPtr GetNative()
        {
            if (m_Native == IntPtr.Zero)
            {
                m_Native = Marshal.AllocHGlobal(IntPtr.Size);
                Marshal.WriteIntPtr(m_Native, GCHandle.ToIntPtr(GCHandle.Alloc(this, GCHandleType.Weak)));
            }
            return m_Native;
        }

        public static HncParameterSet FromNative(IntPtr native)
        {
            if (native == IntPtr.Zero)
                return null;
            return (HncParameterSet)GCHandle.FromIntPtr(Marshal.ReadIntPtr(native)).Target;
        }

        public bool ItemExist(int id)
        {
            return m_Items.ContainsKey(id);
        }

        public int GetInt(int id)
        {
            object value;
            return m_Items.TryGetValue(id, out value) && value is int ? (int)value : 0;
        }

        public void SetInt(int id, int value)
        {
            m_Items[id] = value;
        }

        public HncParameterSet GetItemSet(int id)
        {
            object value;
            return m_Items.TryGetValue(id, out value) ? value as HncParameterSet : null;
        }

        public void SetItemSet(int id, HncParameterSet set)
        {
            m_Items[id] = set;
        }

        ~HncParameterSet()
        {
            if (m_Native != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(Marshal.ReadIntPtr(m_Native)).Free();
                Marshal.FreeHGlobal(m_Native);
            }
        }
    }
}
