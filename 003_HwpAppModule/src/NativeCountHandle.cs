/*
 * Four-byte native value type whose copy and destroy operations go to Module1. CopyValue copies
 * source into destination through CopySpinComboHandle, and DestroyValue releases through
 * FreeSpinComboHandle.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
internal struct NativeCountHandle
{
    [SpecialName]
	public unsafe static void CopyValue(NativeCountHandle* destination, NativeCountHandle* source)
	{
		Module1.CopySpinComboHandle(destination, source);
	}
	
	[SpecialName]
	public unsafe static void DestroyValue(NativeCountHandle* value)
	{
		Module1.FreeSpinComboHandle(value);
	}
}
