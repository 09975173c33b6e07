/*
 * Twenty-four-byte native buffer value. CopyValue zeroes the int fields at offsets 16 and 20 of
 * the destination, then calls TidyVectorString with false. Only after that does it assign from
 * source through AssignVectorSubstring. DestroyValue calls TidyVectorString with true.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 0x18)]
    internal struct NativeVectorBuffer
    {
        [SpecialName]
        public unsafe static void CopyValue(NativeVectorBuffer* destination, NativeVectorBuffer* source)
        {
            *(int*)((byte*)destination + 16) = 0;
            *(int*)((byte*)destination + 20) = 0;
            // Runs after the two fields are zeroed and before the assignment. Starting position 0
            // and the uint.MaxValue count are passed to the assignment as fixed values.
            Module1.TidyVectorString(destination, false, 0);
            Module1.AssignVectorSubstring(destination, source, 0, uint.MaxValue);
        }

        [SpecialName]
        public unsafe static void DestroyValue(NativeVectorBuffer* value)
        {
            Module1.TidyVectorString(value, true, 0);
        }
    }
}
