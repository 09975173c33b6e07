// Stand-in for the C++ standard library (MSVC x86 layouts) the word-processor engine module is built on:
// std::wstring (buffer of 8 wchar or pointer, size at 16, capacity at 20), std::vector (first, last, end),
// list/tree nodes, std::exception, and the engine's own small value types the module copies and destroys.
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// These structs declare no fields, only the byte size of the library type, so nothing in them
    /// can be read by name; the helpers below reach buffer, size and capacity through raw offsets.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct WideString { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct WideStringEntry { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct StdStorage { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct WideBufferVector { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ContainerVector { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ClipboardSiteVector { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ClipboardDataList { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct CtrlProxyVector { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct StringVector { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct StringMap { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct NodeSet { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ClipboardSiteAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct PropertyListAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Container_base0 { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Scalar_ptr_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ViewPointAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct StorageHolder { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct BufferHolder { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct StdBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct NodeSetIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TreeNodeIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TreeHeadPointer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StringPair { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PropertyList { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PropertyListNodes { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PropertyTree { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Tree { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TreeNodeList { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct PropertyTreeNode { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct TreeNode { }
    [StructLayout(LayoutKind.Sequential, Size = 36)] internal struct EntryBlock { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct exception { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct logic_error { }
}

namespace msclr.interop.details
{
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct AppSiteProxyRoot { }
}

namespace Talretec.Shape
{
    // colour effect value: type, amount, colour
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ColorEffect { public int Type, Amount, Color; }
}

namespace Talretec.Memory
{
    // owned block: pointer (32-bit) and size
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct NativeMemoryBlock { public int Data, Size; }
}

unsafe partial class Module1
{
    static ushort* WideData(void* s) => *(uint*)((byte*)s + 20) >= 8u ? (ushort*)*(int*)s : (ushort*)s;

    // basic_string::assign(const wchar_t*, size_t)
    internal static std.WideString* AssignWideString(std.WideString* self, ushort* text, uint length)
    {
        uint capacity = *(uint*)((byte*)self + 20);
        if (length >= 8u && length > capacity)
        {
            // Growing allocates room for exactly length characters plus the terminator and records
            // the capacity as length, so each longer assign reallocates. The MSVC string instead
            // rounds the new capacity up and grows it by at least half the old one. For example,
            // with capacity 10, assigning 11 characters gives capacity 11 here.
            var grown = (ushort*)AllocateNativeMemory((length + 1u) * 2u);
            memmove(grown, text, length * 2u);
            if (capacity >= 8u) delete((void*)*(int*)self);
            *(int*)self = (int)grown;
            *(uint*)((byte*)self + 20) = length;
        }
        else
            memmove(WideData(self), text, length * 2u);
        *(uint*)((byte*)self + 16) = length;
        WideData(self)[length] = 0;
        return self;
    }

    // basic_string::_Tidy(bool built, size_t newSize)
    internal static void TidyWideString(std.WideString* self, bool built, uint newSize)
    {
        if (built && *(uint*)((byte*)self + 20) >= 8u)
        {
            var heap = (ushort*)*(int*)self;
            if (newSize != 0) memmove(self, heap, newSize * 2u);
            delete(heap);
        }
        *(uint*)((byte*)self + 20) = 7u;
        *(uint*)((byte*)self + 16) = newSize;
        ((ushort*)self)[newSize] = 0;
    }

    internal static std.WideStringEntry* AssignWideEntry(std.WideStringEntry* self, ushort* text, uint length)
        => (std.WideStringEntry*)AssignWideString((std.WideString*)self, text, length);

    // basic_string::assign(const basic_string&, size_t offset, size_t count)
    internal static std.WideStringEntry* AssignWideEntry(std.WideStringEntry* self, std.WideStringEntry* right, uint offset, uint count)
    {
        uint size = *(uint*)((byte*)right + 16);
        // A bad offset throws ArgumentOutOfRangeException here, where the C++ library throws
        // std::out_of_range.
        if (offset > size) throw new System.ArgumentOutOfRangeException(nameof(offset), "invalid string position");
        if (count > size - offset) count = size - offset;
        return AssignWideEntry(self, WideData(right) + offset, count);
    }

    internal static void DestroyWideEntry(std.WideStringEntry* self, bool built, uint newSize)
        => TidyWideString((std.WideString*)self, built, newSize);

    internal static void DestroyStdStorage(std.StdStorage* self, bool built, uint newSize)
        => TidyWideString((std.WideString*)self, built, newSize);

    // _Container_base0 keeps no iterator list
    internal static void DestroyContainerBase(std._Container_base0* self) { }
    internal static void SwapContainerBase(std._Container_base0* self, std._Container_base0* right) { }

    // vector<IClipboardSite*>::_Reserve(count)
    internal static void ReserveVector(std.ClipboardSiteVector* self, uint count)
    {
        int first = *(int*)self, last = *(int*)((byte*)self + 4), end = *(int*)((byte*)self + 8);
        uint size = (uint)(last - first) >> 2, capacity = (uint)(end - first) >> 2;
        if (capacity - size >= count) return;
        uint grown = capacity + capacity / 2u;
        if (grown < size + count) grown = size + count;
        var buffer = (byte*)AllocateNativeMemory(grown * 4u);
        if (first != 0) { memmove(buffer, (void*)first, size * 4u); delete((void*)first); }
        *(int*)self = (int)buffer;
        *(int*)((byte*)self + 4) = (int)(buffer + size * 4u);
        *(int*)((byte*)self + 8) = (int)(buffer + grown * 4u);
    }

    // list head node: next, prev, value
    internal static void* BuildListHead(std.PropertyListNodes* self)
    {
        var head = (int*)AllocateNativeMemory(12u);
        head[0] = (int)head;
        head[1] = (int)head;
        return head;
    }

    // std::exception: vtable, what, owns-what
    internal static void DestroyException(std.exception* self)
    {
        if (*((byte*)self + 8) != 0) FreeNativeMemory((void*)*(int*)((byte*)self + 4));
        *(int*)((byte*)self + 4) = 0;
    }

    internal static void DestroyMemoryBlock(Talretec.Memory.NativeMemoryBlock* self)
    {
        delete((void*)self->Data);
        self->Data = 0;
        self->Size = 0;
    }

    // ColorEffect copy constructor and destructor
    internal static Talretec.Shape.ColorEffect* BlendColorEffect(Talretec.Shape.ColorEffect* self, Talretec.Shape.ColorEffect* source)
    {
        *self = *source;
        return self;
    }

    internal static void ReleaseColorEffect(Talretec.Shape.ColorEffect* self) => *self = default;

    // CTalretecStringW: one pointer to a zero-terminated buffer; copying duplicates it
    internal static CTalretecStringW* ConcatStringW(CTalretecStringW* target, CTalretecStringW* source)
    {
        var text = (ushort*)*(int*)source;
        ushort* copy = null;
        if (text != null)
        {
            uint length = 0;
            while (text[length] != 0) length++;
            copy = (ushort*)AllocateNativeMemory((length + 1u) * 2u);
            memmove(copy, text, (length + 1u) * 2u);
        }
        *(int*)target = (int)copy;
        return target;
    }

    internal static void DestroyStringW(CTalretecStringW* value)
    {
        delete((void*)*(int*)value);
        *(int*)value = 0;
    }
}
