// Stand-in for the C runtime, STL and COM helpers the native engine links HwpAppModule against:
// a heap handing out addresses below 2 GB (the part keeps pointers in 32-bit ints), delete, memmove,
// the vector and wide-string helpers, COM reference counting, colours and strings.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    private const int MAP_PRIVATE = 0x02, MAP_ANONYMOUS = 0x20, MAP_32BIT = 0x40, MAP_NORESERVE = 0x4000;
    private const long ArenaSize = 64L << 20;
    // Where the arena is asked for: below 2 GB, apart from the word-processor engine's stand-in in the same process.
    private const long ArenaHint = 0x20000000;

    [DllImport("libc", SetLastError = true)]
    private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    private static readonly object s_HeapLock = new object();
    private static byte* s_ArenaNext;
    private static byte* s_ArenaEnd;
    private static readonly Dictionary<uint, Stack<IntPtr>> s_FreeBlocks = new Dictionary<uint, Stack<IntPtr>>();

    // Reserves the arena in the low 2 GB of the address space: at the address hint, which Arm heeds too,
    // and with MAP_32BIT, which only x86-64 has.
    private static void InitArena()
    {
        IntPtr arena = mmap(new IntPtr(ArenaHint), (UIntPtr)(ulong)ArenaSize, 3, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT | MAP_NORESERVE, -1, IntPtr.Zero);
        if (arena == new IntPtr(-1) || arena.ToInt64() + ArenaSize > int.MaxValue)
            throw new OutOfMemoryException("no memory below 2 GB for the engine heap");
        s_ArenaNext = (byte*)arena;
        s_ArenaEnd = s_ArenaNext + ArenaSize;
    }

    // operator new: zeroed memory, 16-byte aligned, with its size kept in front.
    internal static void* Allocate(uint size)
    {
        uint rounded = (size + 15u) & ~15u;
        byte* block;
        lock (s_HeapLock)
        {
            Stack<IntPtr> free;
            if (s_FreeBlocks.TryGetValue(rounded, out free) && free.Count > 0)
            {
                block = (byte*)free.Pop();
            }
            else
            {
                if (s_ArenaNext == null)
                    InitArena();
                if (s_ArenaNext + rounded + 16 > s_ArenaEnd)
                    return null;
                block = s_ArenaNext + 16;
                *(uint*)(block - 16) = rounded;
                s_ArenaNext += rounded + 16;
            }
        }
        for (uint n = 0; n < rounded; n++)
            block[n] = 0;
        return block;
    }

    internal static void delete(void* pointer)
    {
        if (pointer == null)
            return;
        byte* block = (byte*)pointer;
        uint rounded = *(uint*)(block - 16);
        lock (s_HeapLock)
        {
            Stack<IntPtr> free;
            if (!s_FreeBlocks.TryGetValue(rounded, out free))
                s_FreeBlocks[rounded] = free = new Stack<IntPtr>();
            free.Push((IntPtr)block);
        }
    }

    internal static void delete(int pointer)
    {
        delete((void*)pointer);
    }

    // Failed allocation: the caller answers null; the stand-in keeps no error state.
    internal static void ClearPendingError()
    {
    }

    internal static void* memmove(void* destination, void* source, uint count)
    {
        byte* d = (byte*)destination, s = (byte*)source;
        if (d < s)
            for (uint n = 0; n < count; n++) d[n] = s[n];
        else
            for (uint n = count; n > 0; n--) d[n - 1] = s[n - 1];
        return destination;
    }

    internal static void FreeComMemory(void* pointer)
    {
        delete(pointer);
    }

    internal static void ReleaseMemoryBlock(Hnc.Memory.NativeMemoryReleaser* block)
    {
        delete(*(int*)block);
        *(int*)block = 0;
    }

    // Zero-terminated UTF-16 copy of a string in the heap (held as a 32-bit int).
    internal static int NewString(string text)
    {
        if (text == null)
            return 0;
        char* copy = (char*)Allocate((uint)(text.Length + 1) * 2u);
        for (int n = 0; n < text.Length; n++)
            copy[n] = text[n];
        return (int)copy;
    }

    internal static string ReadString(int text)
    {
        return text == 0 ? null : new string((char*)text);
    }

    // std::vector<T*> with 32-bit first/last/end: grows to hold count more elements.
    internal static void GrowVector(ClipboardSiteVector* self, uint count)
    {
        GrowIntVector((int*)self, count, 4u);
    }

    internal static void ReserveVector(VectorBase* self, uint count)
    {
        GrowIntVector((int*)self, count, 24u);
    }

    private static void GrowIntVector(int* self, uint count, uint elementSize)
    {
        uint size = (uint)(self[1] - self[0]) / elementSize;
        uint capacity = (uint)(self[2] - self[0]) / elementSize;
        if (size + count <= capacity)
            return;
        uint newCapacity = Math.Max(size + count, capacity + capacity / 2);
        byte* block = (byte*)Allocate(newCapacity * elementSize);
        if (self[0] != 0)
        {
            memmove(block, (void*)self[0], size * elementSize);
            delete(self[0]);
        }
        self[0] = (int)block;
        self[1] = (int)(block + size * elementSize);
        self[2] = (int)(block + newCapacity * elementSize);
    }

    // Debug-iterator bookkeeping of STL containers: none in this build.
    internal static void DestroyContainerBase(std._Container_base0* self)
    {
    }

    // std::wstring (24 bytes): 8 inline characters or a pointer at +0, size at +16, capacity at +20.
    internal static void TidyVectorString(std.NativeVectorBuffer* self, bool built, uint newSize)
    {
        byte* s = (byte*)self;
        if (built && *(uint*)(s + 20) >= 8u)
        {
            char* text = *(char**)s;
            if (newSize > 0)
                memmove(s, text, newSize * 2u);
            delete(text);
        }
        *(uint*)(s + 20) = 7u;
        *(uint*)(s + 16) = newSize;
        ((char*)s)[newSize] = '\0';
    }

    private static char* WideStringChars(std.NativeVectorBuffer* self)
    {
        return *(uint*)((byte*)self + 20) >= 8u ? *(char**)self : (char*)self;
    }

    internal static std.NativeVectorBuffer* AssignVectorChars(std.NativeVectorBuffer* self, ushort* text, uint length)
    {
        TidyVectorString(self, true, 0u);
        char* chars = (char*)self;
        if (length >= 8u)
        {
            chars = (char*)Allocate((length + 1) * 2u);
            *(char**)self = chars;
            *(uint*)((byte*)self + 20) = length;
        }
        memmove(chars, text, length * 2u);
        chars[length] = '\0';
        *(uint*)((byte*)self + 16) = length;
        return self;
    }

    // assign(right, position, count)
    internal static std.NativeVectorBuffer* AssignVectorSubstring(std.NativeVectorBuffer* self, std.NativeVectorBuffer* right, uint position, uint count)
    {
        uint size = *(uint*)((byte*)right + 16);
        if (position > size)
            throw new ArgumentOutOfRangeException("position");
        uint length = Math.Min(count, size - position);
        return AssignVectorChars(self, (ushort*)(WideStringChars(right) + position), length);
    }

    // CHncStringW: assignment from a zero-terminated string, and release.
    internal static void AssignString(CHncStringW* self, ushort* text)
    {
        int old = self->Text;
        self->Text = NewString(text == null ? null : new string((char*)text));
        delete(old);
    }

    internal static void ClearString(CHncStringW* self)
    {
        delete(self->Text);
        self->Text = 0;
    }

    internal static void ResetParam(tagHNCPARAM* self)
    {
        self->Type = 0;
        self->Value = 0;
    }

    // Json::Value (24 bytes) copy and release.
    internal static void AssignJsonValue(Json.Value* target, Json.Value* source)
    {
        memmove(target, source, 24u);
    }

    internal static void ReleaseJsonValue(Json.Value* value)
    {
        for (int n = 0; n < 24; n++)
            ((byte*)value)[n] = 0;
    }

    // COM object reference counting.
    internal static uint ReleaseComRef(CHncComObject* self)
    {
        return self->RefCount > 0 ? (uint)--self->RefCount : 0u;
    }

    internal static uint GetComRefCount(CHncComObject* self)
    {
        return (uint)self->RefCount;
    }

    // IUnknown only; E_NOINTERFACE for anything else.
    internal static uint QueryComInterface(CHncComObject* self, _GUID* iid, void** ppvObj)
    {
        _GUID unknown = default(_GUID);
        *(uint*)&unknown = 0u;
        *(uint*)((byte*)&unknown + 8) = 0xC0u;
        *(uint*)((byte*)&unknown + 12) = 0x46000000u;
        if (InlineIsEqualGUID(iid, &unknown) != 0)
        {
            *ppvObj = self;
            self->RefCount++;
            return 0u;
        }
        *ppvObj = null;
        return 0x80004002u;
    }

    internal static uint GetColorValue(CHncColor* color)
    {
        return color->Value;
    }

    internal static CHncColor* GetColorPtr(CHncColor* color)
    {
        return color;
    }

    internal static void SetColor(CHncColor* self, CHncColor* color)
    {
        self->Value = color->Value;
    }

    internal static void SetColor(CHncColor* self, uint color)
    {
        self->Value = color;
    }
}
