/*
 * Four-byte slot that Module1 reads as a GCHandle to an IHwpFrameManagerUISiteCli; CopyValue and
 * DestroyValue pass copying and freeing to CopyGcHandle and FreeGcHandle.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
internal struct FrameManagerRef
{
	[SpecialName]
	public unsafe static void CopyValue(FrameManagerRef* destination, FrameManagerRef* source)
	{
		Module1.CopyGcHandle(destination, source);
	}

	[SpecialName]
	public unsafe static void DestroyValue(FrameManagerRef* value)
	{
		Module1.FreeGcHandle(value);
	}
}
