/*
 * Gives a four-byte native block a static release method that passes its pointer to
 * Module1.ReleaseMemoryBlock.
 */
using System;
using System.Windows;
using global::System.Runtime.InteropServices;
using global::System.Runtime.ExceptionServices;
namespace Hnc.Memory {
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeMemoryReleaser {
    public static unsafe void FreeBlock(NativeMemoryReleaser * block) {
        Module1.ReleaseMemoryBlock(block);
    }
}
}
