/*
 * Four-byte native value type whose copy and destroy operations go to Module1. CopyValue copies
 * source into destination through CopySiteHandle, and DestroyValue releases through
 * FreeSiteHandle.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
internal struct NativeLockHandle
{
	[SpecialName]
	public unsafe static void CopyValue(NativeLockHandle* destination,NativeLockHandle* source)
	{
		Module1.CopySiteHandle(destination,source);
	}
	
	[SpecialName]
	public unsafe static void DestroyValue(NativeLockHandle* value)
	{
		Module1.FreeSiteHandle(value);
	}
}
