// Stand-in for the native C runtime and C++/CLI start-up code the word-processor engine module links:
// operator new / delete, free, memmove, the out-of-memory exit, atexit and the module start-up flags.
// The heap hands out addresses below 2 GB (one block mapped at a low address hint, with MAP_32BIT where
// x86-64 has it; Arm has no such flag), as the module keeps pointers in 32-bit ints.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

unsafe partial class Module1
{
    const int HeapSize = 64 << 20;
    static readonly object heapLock = new object();
    static byte* heapBase, heapTop;
    static readonly Dictionary<int, Stack<int>> freeBlocks = new Dictionary<int, Stack<int>>();
    static readonly List<IntPtr> exitHandlers = new List<IntPtr>();

    [DllImport("libc", SetLastError = true)]
    static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    // Where the heap is asked for: below 2 GB, apart from the document engine's stand-in in the same process.
    const long HeapHint = 0x10000000;

    static void MapHeap()
    {
        // PROT_READ|PROT_WRITE, MAP_PRIVATE|MAP_ANONYMOUS|MAP_32BIT|MAP_NORESERVE
        var block = mmap(new IntPtr(HeapHint), (UIntPtr)HeapSize, 3, 0x02 | 0x20 | 0x40 | 0x4000, -1, IntPtr.Zero);
        if (block == new IntPtr(-1) || (ulong)block.ToInt64() + HeapSize > int.MaxValue)
            throw new OutOfMemoryException("no address space below 2 GB for the engine heap");
        heapBase = heapTop = (byte*)block;
    }

    // operator new
    internal static void* AllocateNativeMemory(uint size)
    {
        int rounded = (int)((size + 7u) & ~7u);
        if (rounded == 0) rounded = 8;
        lock (heapLock)
        {
            if (heapBase == null) MapHeap();
            byte* block;
            if (freeBlocks.TryGetValue(rounded, out var list) && list.Count > 0)
                block = (byte*)list.Pop();
            else
            {
                if (heapTop + rounded + 8 > heapBase + HeapSize) return null;
                block = heapTop;
                heapTop += rounded + 8;
                *(int*)block = rounded;
            }
            byte* user = block + 8;
            for (int i = 0; i < rounded; i++) user[i] = 0;
            return user;
        }
    }

    // one-argument operator delete
    internal static void delete(void* p)
    {
        if (p == null) return;
        byte* block = (byte*)p - 8;
        lock (heapLock)
        {
            int size = *(int*)block;
            if (!freeBlocks.TryGetValue(size, out var list)) freeBlocks[size] = list = new Stack<int>();
            list.Push((int)block);
        }
    }

    // free
    internal static void FreeNativeMemory(void* p) => delete(p);

    internal static void* memmove(void* dest, void* src, uint count)
    {
        Buffer.MemoryCopy(src, dest, count, count);
        return dest;
    }

    // std::_Xbad_alloc
    internal static void ShutdownNativeRuntime() => throw new OutOfMemoryException("bad allocation");

    // C++/CLI start-up state
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static int __native_startup_state = 2;
    internal static bool VtablesInitialized = true;
    internal static bool NativeDataInitialized = true;
    internal static bool NativeInitialized = true;
    internal static int ProgressTotal, ProgressCounter;
    internal static bool NeedsVtableInitialization() => false;
    internal static bool NeedsNativeInitialization() => false;

    internal static int _atexit_m(delegate*<void> handler)
    {
        lock (exitHandlers) exitHandlers.Add((IntPtr)handler);
        return 0;
    }

    internal static void RunExitHandlers()
    {
        IntPtr[] handlers;
        lock (exitHandlers) { handlers = exitHandlers.ToArray(); exitHandlers.Clear(); }
        for (int i = handlers.Length - 1; i >= 0; i--)
            if (handlers[i] != (IntPtr)(delegate*<void>)&RunExitHandlers)
                ((delegate*<void>)handlers[i])();
    }
}
