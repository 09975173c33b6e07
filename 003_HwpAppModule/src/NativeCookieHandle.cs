/*
 * Four-byte native value type whose copy and destroy operations go to Module1. CopyValue copies
 * source into destination through CopySliderHandle, and DestroyValue releases through
 * FreeSliderHandle.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
internal struct NativeCookieHandle
{
	[SpecialName]
	public unsafe static void CopyValue(NativeCookieHandle* destination,NativeCookieHandle* source)
	{
		Module1.CopySliderHandle(destination,source);
	}
	
	[SpecialName]
	public unsafe static void DestroyValue(NativeCookieHandle* value)
	{
		Module1.FreeSliderHandle(value);
	}
}
