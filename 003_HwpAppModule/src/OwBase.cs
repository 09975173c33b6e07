/*
 * Declares seven opaque four-byte native handle structs. Each has a static method taking a target
 * and a source and a static method taking only a target, and both forward to a paired Module1 copy
 * and free function. The method names vary from struct to struct, but the calls underneath always
 * come as a copy function and its matching free function.
 */
using System.Windows;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeAssignmentOps {
    /// <summary>
    /// Target comes first and source second, the order every copy method in these structs uses.
    /// </summary>
    public static unsafe void Assign(NativeAssignmentOps * target, NativeAssignmentOps * source) {
        Module1.CopyNodeHandle(target, source);
    }
    
    public static unsafe void Destroy(NativeAssignmentOps * target) {
        Module1.FreeNodeHandle(target);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeRelocationOps {
    public static unsafe void Relocate(NativeRelocationOps * target, NativeRelocationOps * source) {
        Module1.CopyFrameSiteHandle(target, source);
    }
    
    public static unsafe void Release(NativeRelocationOps * target) {
        Module1.FreeFrameSiteHandle(target);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeCloneOps {
    public static unsafe void Clone(NativeCloneOps * target, NativeCloneOps * source) {
        Module1.CopyAutomationSiteHandle(target, source);
    }
    
    public static unsafe void FreeHandle(NativeCloneOps * target) {
        Module1.FreeAutomationSiteHandle(target);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeSwapOps {
    /// <summary>
    /// Forwards to CopyHandleRef in the same target, source order.
    /// </summary>
    public static unsafe void Swap(NativeSwapOps * target, NativeSwapOps * source) {
        Module1.CopyHandleRef(target, source);
    }
    
    public static unsafe void ReleaseSlot(NativeSwapOps * target) {
        Module1.FreeHandleRef(target);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeTransferOps {
    public static unsafe void MoveFrom(NativeTransferOps * target, NativeTransferOps * source) {
        // Forwards to CopyWindowHandle; Reset below pairs with it through FreeWindowHandle.
        Module1.CopyWindowHandle(target, source);
    }
    
    public static unsafe void Reset(NativeTransferOps * target) {
        Module1.FreeWindowHandle(target);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeAttachOps {
    public static unsafe void Attach(NativeAttachOps * target, NativeAttachOps * source) {
        // Attach and Detach map to CopyListHandle and FreeListHandle; no list contents are touched
        // in managed code.
        Module1.CopyListHandle(target, source);
    }
    
    public static unsafe void Detach(NativeAttachOps * target) {
        Module1.FreeListHandle(target);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeShareOps {
    public static unsafe void Share(NativeShareOps * target, NativeShareOps * source) {
        // Share and Unshare map to the label handle copy and free calls.
        Module1.CopyLabelHandle(target, source);
    }
    
    public static unsafe void Unshare(NativeShareOps * target) {
        Module1.FreeLabelHandle(target);
    }
}
