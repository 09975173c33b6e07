/*
 * Makes an unmanaged UTF-16 copy of a managed string with Marshal.StringToHGlobalUni and writes
 * its address into the caller's pointer slot. The buffer is freed with Marshal.FreeHGlobal when
 * the object is disposed or finalized.
 */
namespace msclr.interop
{
  internal class UnmanagedUnicodeString : context_node_base, System.IDisposable
  {
    public unsafe UnmanagedUnicodeString(ushort** _to_object, string _from_object)
      : base()
    {
      System.IntPtr i;
      // A null _from_object gives IntPtr.Zero, which ReleaseString later skips.
      i = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
      this._ip = i;
      *((int*) _to_object) = (int) ((System.IntPtr) this._ip).ToPointer();
    }

    private void Destruct()
    {
      this.ReleaseString();
    }

    private void ReleaseString()
    {
      // Frees only when a buffer was actually allocated.
      if (this._ip != System.IntPtr.Zero) {
        System.Runtime.InteropServices.Marshal.FreeHGlobal(this._ip);
      }      
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
      // Both branches end in ReleaseString.
      if (!disposing) {
        this.ReleaseString();
      } else {
        this.Destruct();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize((object) this);
    }

    private nint _ip;
  }
}
