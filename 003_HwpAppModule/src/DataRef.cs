/*
 * Four-byte slot that holds a GCHandle as an integer; DestroyValue frees that handle and zeroes
 * the slot through Module1.FreeDataHandle.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
internal struct DataRef
{
	[SpecialName]
	public unsafe static void DestroyValue(DataRef* value)
	{
		Module1.FreeDataHandle(value);
	}
}
