/*
 * Connects native frame UI objects (an embedded color picker, a color button picker, a slider, a
 * combo box and a font combo) to managed Hnc widget controls, and adds helpers for a pointer
 * vector and for GCHandle slots. Entry points that take a nested interface struct read its word at
 * offset 4 as the owning object. The owner keeps a GCHandle slot at offset 36 (48 for the font
 * combo), which the Get* helpers resolve to the managed widget. Color setters also write the color
 * into the owner at offset 44. Pointers are stored and read as 32-bit ints, so every layout here
 * assumes 4-byte pointers.
 */
using HncBaseModule;
using HncOfficeUtil;
using std;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Makes the destination slot hold a new GCHandle to the same managed target as the source, so
    /// the two slots can then be freed on their own. A slot that already held a handle is
    /// overwritten without being freed.
    /// </summary>
    [SpecialName]
    internal static unsafe FrameManagerRef* CopyGcHandle(FrameManagerRef* self, FrameManagerRef* source)
    {
        // The slot's 32-bit int is the handle value itself, not a pointer to one.
        IntPtr sourceHandle = new IntPtr(*(int*) source);
        IntPtr copy = (IntPtr) GCHandle.Alloc(((GCHandle) sourceHandle).Target);
        *(int*) self = copy.ToInt32();
        // Returns the destination so that calls can be chained, as with an assignment operator.
        return self;
    }

    /// <summary>
    /// Releases the handle in the slot and zeroes it. Calling this again on the zeroed slot makes
    /// GCHandle.Free throw InvalidOperationException, because a zero handle is not allocated.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeGcHandle(FrameManagerRef* self)
    {
        IntPtr pointer = new IntPtr(*(int*) self);
        ((GCHandle) pointer).Free();
        *(int*) self = 0;
    }

    /// <summary>
    /// Appends the pointer stored at value to a vector laid out as three words: first at offset 0,
    /// last at 4, and end of capacity at 8. Elements are 4 bytes each.
    /// </summary>
    internal static unsafe void InsertIntoVector(ClipboardSiteVector* self, IClipboardSite** value)
    {
        int last = *(int*) ((IntPtr) self + 4);
        // This branch handles a value that points into the vector's own storage. A reallocation
        // during growth could leave such a value dangling, so the element's position is taken as
        // an index before growing.
        if (value < (IClipboardSite**) last && value >= (IClipboardSite**) *(int*) self)
        {
            // The index is the byte distance divided by 4. For example, with first at 0x1000 and
            // value at 0x1008, the index is 8 >> 2 = 2.
            int index = (int) ((byte*) value - (byte*) *(int*) self) >> 2;
            // Grows only when last has reached the capacity end, so the append below always has
            // room for one more element.
            if (last == *(int*) ((IntPtr) self + 8))
                GrowVector(self, 1U);
            // Reread after the possible growth, because GrowVector may have moved the storage and
            // changed last.
            IClipboardSite** localPtr = (IClipboardSite**) *(int*) ((IntPtr) self + 4);
            IClipboardSite** destination = localPtr;
            bool constructed = false;
            try
            {
                if (localPtr == null)
                {
                    constructed = true;
                }
                else
                {
                    *(int*) localPtr = *(int*) (index * 4 + *(int*) self);
                    // The element is copied from first + index*4 in the buffer as it is after
                    // growth, not through the old value pointer.
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                    Module1.delete((void*) destination, (void*) localPtr);
            }
            *(int*) ((IntPtr) self + 4) = *(int*) ((IntPtr) self + 4) + 4;
        }
        else
        {
            // The value does not point into the vector, so it can be read after growing; the same
            // full-capacity check applies.
            if (last == *(int*) ((IntPtr) self + 8))
                GrowVector(self, 1U);
            int end = *(int*) ((IntPtr) self + 4);
            // A null end pointer skips the write, but last is still advanced by one element below.
            if (end != 0)
                *(int*) end = *(int*) value;
            *(int*) ((IntPtr) self + 4) = *(int*) ((IntPtr) self + 4) + 4;
        }
    }

    /// <summary>
    /// Empties the vector and keeps its buffer, so the capacity at offset 8 stays unchanged and
    /// later inserts can reuse it.
    /// </summary>
    internal static unsafe void ClearVector(ClipboardSiteVector* self)
    {
        // Container bookkeeping is cleared before last is moved back to first, which makes the
        // size zero.
        DestroyContainerBase((_Container_base0*) self);
        *(int*) ((IntPtr) self + 4) = *(int*) self;
    }

    /// <summary>
    /// Frees the vector's buffer and zeroes all three words. A second call therefore sees first as
    /// 0 and returns at once.
    /// </summary>
    internal static unsafe void ReleaseVector(ClipboardSiteVector* self)
    {
        int first = *(int*) self;
        // A vector that never allocated has first equal to 0 and has nothing to free.
        if (first == 0)
            return;
        DestroyContainerBase((_Container_base0*) self);
        // Only the buffer at first is freed. No per-element cleanup runs, since the elements are
        // raw interface pointers.
        Module1.delete(*(int*) self);
        *(int*) self = 0;
        *(int*) ((IntPtr) self + 4) = 0;
        *(int*) ((IntPtr) self + 8) = 0;
    }

    /// <summary>
    /// Copies the pointers in [_First, _Last) to _Dest with memmove, so overlapping ranges are
    /// copied correctly. It returns the position just past the last copied element. The allocator,
    /// hint and tag parameters are not read.
    /// </summary>
    internal static unsafe IClipboardSite** MoveRange(
        IClipboardSite** _First,
        IClipboardSite** _Last,
        IClipboardSite** _Dest,
        ClipboardSiteAllocator* allocator,
        IClipboardSite** destinationHint,
        _Scalar_ptr_iterator_tag iteratorTag)
    {
        // The element count is scaled by the 4-byte pointer size. For example, 3 elements give 12
        // bytes, and the result is _Dest + 3 elements.
        int byteCount = (int) (_Last - _First) * 4;
        return (IClipboardSite**) ((IntPtr) Module1.memmove((void*) _Dest, (void*) _First, (uint) byteCount) + byteCount);
    }

    /// <summary>
    /// Has an empty body, so the call in InsertIntoVector's finally block frees nothing.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place)
    {
    }

    /// <summary>
    /// Forwards to the owning COM object, whose pointer is the word at offset 4 of the interface
    /// struct.
    /// </summary>
    internal static unsafe uint EmbdPickerAddRef(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self) =>
        ReleaseComRef((CHncComObject*) *(int*) ((IntPtr) self + 4));

    internal static unsafe uint EmbdPickerRelease(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self) =>
        GetComRefCount((CHncComObject*) *(int*) ((IntPtr) self + 4));

    /// <summary>
    /// Delegates the interface lookup to the owning COM object and returns its result as an int
    /// HRESULT-style value.
    /// </summary>
    internal static unsafe int EmbdPickerQueryInterface(
        CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        _GUID* iid,
        void** ppvObj)
    {
        return (int) QueryComInterface((CHncComObject*) *(int*) ((IntPtr) self + 4), iid, ppvObj);
    }

    /// <summary>
    /// Returns 0 without reading the picker.
    /// </summary>
    internal static unsafe int EmbdPickerGetReserved(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self) => 0;

    /// <summary>
    /// Reports 1 when the managed color picker is enabled and 0 otherwise, as read through the
    /// owner.
    /// </summary>
    internal static unsafe int EmbdPickerGetEnabledState(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self) =>
        EmbdPickerReadEnabled((CHwpFrameEmbdColorPicker*) *(int*) ((IntPtr) self + 4));

    internal static unsafe ushort* EmbdPickerGetTextPtr(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self) => null;

    /// <summary>
    /// Only the value 1 enables the widget; 0 and any other nonzero value disable it.
    /// </summary>
    internal static unsafe void EmbdPickerSetEnabled(
        CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        int value)
    {
        // The owner pointer comes from offset 4, and its color picker handle slot is at owner +
        // 36.
        int owner = *(int*) ((IntPtr) self + 4);
        ((Hnc.Controls.Views.View) GetColorPicker((NativeSlotHandle*) (owner + 36))).IsEnabled = value == 1;
    }

    /// <summary>
    /// Has an empty body, so the flag is not stored anywhere.
    /// </summary>
    internal static unsafe void EmbdPickerSetFlag(
        CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        int value)
    {
    }

    internal static unsafe void EmbdPickerSetTitle(
        CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        ushort* text)
    {
    }

    /// <summary>
    /// Always reports the picker as visible, whatever the widget's actual state.
    /// </summary>
    internal static unsafe int EmbdPickerIsVisible(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self) => 1;

    /// <summary>
    /// Both SetColor overloads forward to the owner's EmbdPickerApplyColor, which updates both the
    /// stored color and the widget.
    /// </summary>
    internal static unsafe void EmbdPickerSetColor(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        CHncColor* color)
    {
        EmbdPickerApplyColor((CHwpFrameEmbdColorPicker*) *(int*) ((IntPtr) self + 4), color);
    }

    internal static unsafe void EmbdPickerSetColor(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        uint color)
    {
        EmbdPickerApplyColor((CHwpFrameEmbdColorPicker*) *(int*) ((IntPtr) self + 4), color);
    }

    /// <summary>
    /// Returns the address of the color at owner + 44, the same storage that EmbdPickerApplyColor
    /// writes. A caller holding this pointer sees later color changes.
    /// </summary>
    internal static unsafe CHncColor* EmbdPickerGetColorStorage(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self) =>
        (CHncColor*) (*(int*) ((IntPtr) self + 4) + 44);

    /// <summary>
    /// Returns 0 and leaves both out parameters untouched, so callers must not rely on them being
    /// filled in.
    /// </summary>
    internal static unsafe int EmbdPickerGetColorSchemeMap(
        CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        Hnc.Shape.ColorScheme* scheme,
        Hnc.Shape.ColorMap* map)
    {
        return 0;
    }

    internal static unsafe Hnc.Shape.ColorScheme* EmbdPickerGetColorScheme(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self) => null;

    internal static unsafe Hnc.Shape.ColorMap* EmbdPickerGetColorMap(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self) => null;

    /// <summary>
    /// Returns 0 for any input value.
    /// </summary>
    internal static unsafe int EmbdPickerGetIntValue(
        CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        int value)
    {
        return 0;
    }

    internal static unsafe int EmbdPickerGetStatus(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self) => 0;

    internal static unsafe void EmbdPickerSetIntValue(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        int value)
    {
    }

    internal static unsafe int EmbdPickerGetCount(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self) => 0;

    internal static unsafe void EmbdPickerSetText(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        ushort* text)
    {
    }

    /// <summary>
    /// Returns null and does not write to the caller's buffer.
    /// </summary>
    internal static unsafe ushort* EmbdPickerGetTextBuffer(
        CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        ushort* buffer,
        uint size)
    {
        return null;
    }

    internal static unsafe void EmbdPickerSetName(CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        ushort* text)
    {
    }

    internal static unsafe ushort* EmbdPickerGetNameBuffer(
        CHwpFrameEmbdColorPicker.XFrameEmbdColorPicker* self,
        ushort* buffer,
        uint size)
    {
        return null;
    }

    /// <summary>
    /// These color-button entry points follow the same layout as the embedded picker's: owner at
    /// offset 4, widget handle at owner + 36, and color at owner + 44.
    /// </summary>
    internal static unsafe uint PickerAddRef(CHwpFrameColorPicker.XFrameColorPicker* self) =>
        ReleaseComRef((CHncComObject*) *(int*) ((IntPtr) self + 4));

    internal static unsafe uint PickerRelease(CHwpFrameColorPicker.XFrameColorPicker* self) =>
        GetComRefCount((CHncComObject*) *(int*) ((IntPtr) self + 4));

    internal static unsafe int PickerQueryInterface(
        CHwpFrameColorPicker.XFrameColorPicker* self,
        _GUID* iid,
        void** ppvObj)
    {
        return (int) QueryComInterface((CHncComObject*) *(int*) ((IntPtr) self + 4), iid, ppvObj);
    }

    internal static unsafe int PickerGetReserved(CHwpFrameColorPicker.XFrameColorPicker* self) => 0;

    internal static unsafe int PickerGetEnabledState(CHwpFrameColorPicker.XFrameColorPicker* self) =>
        PickerReadEnabled((CHwpFrameColorPicker*) *(int*) ((IntPtr) self + 4));

    internal static unsafe ushort* PickerGetTextPtr(CHwpFrameColorPicker.XFrameColorPicker* self) => null;

    /// <summary>
    /// Only the value 1 enables the color button; any other value disables it.
    /// </summary>
    internal static unsafe void PickerSetEnabled(CHwpFrameColorPicker.XFrameColorPicker* self, int value)
    {
        int owner = *(int*) ((IntPtr) self + 4);
        ((Hnc.Controls.Widgets.Button) GetColorButton((NativeTokenHandle*) (owner + 36))).IsEnabled = value == 1;
    }

    internal static unsafe void PickerSetFlag(CHwpFrameColorPicker.XFrameColorPicker* self, int value)
    {
    }

    internal static unsafe void PickerSetTitle(CHwpFrameColorPicker.XFrameColorPicker* self,
        ushort* text)
    {
    }

    internal static unsafe void PickerSetColor(CHwpFrameColorPicker.XFrameColorPicker* self,
        CHncColor* color)
    {
        PickerApplyColor((CHwpFrameColorPicker*) *(int*) ((IntPtr) self + 4), color);
    }

    internal static unsafe void PickerSetColor(CHwpFrameColorPicker.XFrameColorPicker* self,
        uint color)
    {
        PickerApplyColor((CHwpFrameColorPicker*) *(int*) ((IntPtr) self + 4), color);
    }

    /// <summary>
    /// Points into the owner at offset 44, where PickerApplyColor stores the color.
    /// </summary>
    internal static unsafe CHncColor* PickerGetColorStorage(CHwpFrameColorPicker.XFrameColorPicker* self) =>
        (CHncColor*) (*(int*) ((IntPtr) self + 4) + 44);

    internal static unsafe int PickerGetColorSchemeMap(
        CHwpFrameColorPicker.XFrameColorPicker* self,
        Hnc.Shape.ColorScheme* scheme,
        Hnc.Shape.ColorMap* map)
    {
        return 0;
    }

    internal static unsafe Hnc.Shape.ColorScheme* PickerGetColorScheme(CHwpFrameColorPicker.XFrameColorPicker* self) => null;

    internal static unsafe Hnc.Shape.ColorMap* PickerGetColorMap(CHwpFrameColorPicker.XFrameColorPicker* self) => null;

    internal static unsafe int PickerGetIntValue(CHwpFrameColorPicker.XFrameColorPicker* self, int value)
    {
        return 0;
    }

    internal static unsafe int PickerGetStatus(CHwpFrameColorPicker.XFrameColorPicker* self) => 0;

    internal static unsafe void PickerSetIntValue(CHwpFrameColorPicker.XFrameColorPicker* self, int value)
    {
    }

    internal static unsafe int PickerGetCount(CHwpFrameColorPicker.XFrameColorPicker* self) => 0;

    internal static unsafe void PickerSetText(CHwpFrameColorPicker.XFrameColorPicker* self, ushort* text)
    {
    }

    internal static unsafe ushort* PickerGetTextBuffer(
        CHwpFrameColorPicker.XFrameColorPicker* self,
        ushort* buffer,
        uint size)
    {
        // Returns a null pointer without writing to the buffer.
        return (ushort*) 0;
    }

    internal static unsafe void PickerSetName(CHwpFrameColorPicker.XFrameColorPicker* self, ushort* text)
    {
    }

    internal static unsafe ushort* PickerGetNameBuffer(
        CHwpFrameColorPicker.XFrameColorPicker* self,
        ushort* buffer,
        uint size)
    {
        return null;
    }

    /// <summary>
    /// The slider uses the same owner-at-offset-4 layout, and its Slider widget handle is at owner
    /// + 36.
    /// </summary>
    internal static unsafe uint SliderAddRef(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self)
    {
        return ReleaseComRef((CHncComObject*) *(int*) ((IntPtr) self + 4));
    }

    internal static unsafe uint SliderRelease(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self)
    {
        return GetComRefCount((CHncComObject*) *(int*) ((IntPtr) self + 4));
    }

    internal static unsafe int SliderQueryInterface(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        _GUID* iid,
        void** ppvObj)
    {
        return (int) QueryComInterface((CHncComObject*) *(int*) ((IntPtr) self + 4), iid, ppvObj);
    }

    internal static unsafe int SliderGetReserved(CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self) => 0;

    internal static unsafe int SliderGetEnabledState(CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self) =>
        SliderReadEnabled((CHwpFrameEmbdColorPickerSlider*) *(int*) ((IntPtr) self + 4));

    internal static unsafe ushort* SliderGetTextPtr(CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self) => null;

    internal static unsafe void SliderSetFlag(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        int value)
    {
    }

    /// <summary>
    /// Has an empty body, and SliderIsVisible still returns 1 after any call.
    /// </summary>
    internal static unsafe void SliderSetVisibility(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        int value)
    {
    }

    internal static unsafe void SliderSetName(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        ushort* text)
    {
    }

    internal static unsafe int SliderIsVisible(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self)
    {
        return 1;
    }

    /// <summary>
    /// Both slider color setters ignore their argument, so the storage at owner + 44 is not changed
    /// through this interface.
    /// </summary>
    internal static unsafe void SliderSetColor(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        CHncColor* color)
    {
    }

    internal static unsafe void SliderSetColor(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        uint color)
    {
    }

    internal static unsafe CHncColor* SliderGetColorStorage(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self)
    {
        return (CHncColor*) (*(int*) ((IntPtr) self + 4) + 44);
    }

    internal static unsafe int SliderGetColorSchemeMap(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        Hnc.Shape.ColorScheme* scheme,
        Hnc.Shape.ColorMap* map)
    {
        return 0;
    }

    internal static unsafe Hnc.Shape.ColorScheme* SliderGetColorScheme(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self)
    {
        return null;
    }

    internal static unsafe Hnc.Shape.ColorMap* SliderGetColorMap(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self)
    {
        return null;
    }

    /// <summary>
    /// Sets the slider's Cur directly from the integer converted to double, for example 42 becomes
    /// 42.0, and always reports success with 1. Range limits are left to the Slider widget.
    /// </summary>
    internal static unsafe int SliderSetValue(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        int value)
    {
        GetSlider((NativeCookieHandle*) (*(int*) ((IntPtr) self + 4) + 36)).Cur = (double) value;
        return 1;
    }

    internal static unsafe int SliderGetStatus(CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self) => 0;

    internal static unsafe void SliderSetEnabled(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        int value)
    {
        int owner = *(int*) ((IntPtr) self + 4);
        ((Hnc.Controls.Views.View) GetSlider((NativeCookieHandle*) (owner + 36))).IsEnabled = value == 1;
    }

    /// <summary>
    /// Gives the same result as SliderGetEnabledState; both read IsEnabled on the slider widget.
    /// </summary>
    internal static unsafe int SliderGetEnabled(CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self) =>
        SliderCheckEnabled((CHwpFrameEmbdColorPickerSlider*) *(int*) ((IntPtr) self + 4));

    internal static unsafe void SliderSetText(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        ushort* text)
    {
    }

    internal static unsafe ushort* SliderGetTextBuffer(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        ushort* buffer,
        uint size)
    {
        return null;
    }

    internal static unsafe void SliderSetCaption(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        ushort* text)
    {
    }

    internal static unsafe ushort* SliderGetCaptionBuffer(
        CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider* self,
        ushort* buffer,
        uint size)
    {
        return null;
    }

    /// <summary>
    /// Here self is the owning object itself, not the nested interface struct, so its handle slot
    /// is at self + 36 directly.
    /// </summary>
    internal static unsafe int EmbdPickerReadEnabled(CHwpFrameEmbdColorPicker* self)
    {
        return ((Hnc.Controls.Views.View) GetColorPicker((NativeSlotHandle*) ((IntPtr) self + 36))).IsEnabled ? 1 : 0;
    }

    /// <summary>
    /// Stores the color at self + 44 first and then updates the widget. If GetColorPicker throws,
    /// the stored color has still changed.
    /// </summary>
    internal static unsafe void EmbdPickerApplyColor(CHwpFrameEmbdColorPicker* self, CHncColor* color)
    {
        // The 32-bit value is read before the store, and it decides which widget update to
        // perform.
        uint colorValue = GetColorValue(color);
        SetColor((CHncColor*) ((IntPtr) self + 44), GetColorPtr(color));
        // The 3238002687 constant and all-ones 0xFFFFFFFF both clear the picker's CurrentColor to
        // null. Any other value is shown as an opaque color: the low byte is red, the next byte
        // green, and the third byte blue. For example, 0x00332211 gives R=0x11, G=0x22, B=0x33,
        // A=255, and the top byte is ignored.
        if (colorValue != 3238002687U && colorValue != uint.MaxValue)
            GetColorPicker((NativeSlotHandle*) ((IntPtr) self + 36)).CurrentColor = new Hnc.Controls.Widgets.ColorInfo(System.Windows.Media.Color.FromArgb(byte.MaxValue, (byte) colorValue, (byte) ((uint) (ushort) colorValue >> 8), (byte) (colorValue >> 16)),
                (Hnc.Controls.Widgets.ColorScheme)null, (Hnc.Controls.Widgets.ColorEffect)null,
                (string)null);
        else
            GetColorPicker((NativeSlotHandle*) ((IntPtr) self + 36)).CurrentColor = (Hnc.Controls.Widgets.ColorInfo) null;
    }

    /// <summary>
    /// Same as the CHncColor overload but takes the raw 32-bit value, so the stored color and the
    /// widget receive the same number.
    /// </summary>
    internal static unsafe void EmbdPickerApplyColor(CHwpFrameEmbdColorPicker* self, uint color)
    {
        SetColor((CHncColor*) ((IntPtr) self + 44), color);
        if (color != 3238002687U && color != uint.MaxValue)
            GetColorPicker((NativeSlotHandle*) ((IntPtr) self + 36)).CurrentColor = new Hnc.Controls.Widgets.ColorInfo(System.Windows.Media.Color.FromArgb(byte.MaxValue, (byte) color, (byte) ((uint) (ushort) color >> 8), (byte) (color >> 16)),
                (Hnc.Controls.Widgets.ColorScheme)null, (Hnc.Controls.Widgets.ColorEffect)null, (string)null);
        else
            GetColorPicker((NativeSlotHandle*) ((IntPtr) self + 36)).CurrentColor = (Hnc.Controls.Widgets.ColorInfo) null;
    }

    /// <summary>
    /// Reads IsEnabled from the ColorButton behind the handle at self + 36 and returns it as 1 or
    /// 0.
    /// </summary>
    internal static unsafe int PickerReadEnabled(CHwpFrameColorPicker* self)
    {
        return ((Hnc.Controls.Widgets.Button) GetColorButton((NativeTokenHandle*) ((IntPtr) self + 36))).IsEnabled ? 1 : 0;
    }

    /// <summary>
    /// The same store-then-update sequence as EmbdPickerApplyColor, but it sets
    /// ColorButton.ColorInfo instead of ColorPicker.CurrentColor.
    /// </summary>
    internal static unsafe void PickerApplyColor(CHwpFrameColorPicker* self, CHncColor* color)
    {
        uint colorValue = GetColorValue(color);
        SetColor((CHncColor*) ((IntPtr) self + 44), GetColorPtr(color));
        // The same two sentinel values clear ColorInfo to null; every other value becomes an
        // opaque color built from the low three bytes.
        if (colorValue != 3238002687U && colorValue != uint.MaxValue)
            GetColorButton((NativeTokenHandle*) ((IntPtr) self + 36)).ColorInfo = new Hnc.Controls.Widgets.ColorInfo(System.Windows.Media.Color.FromArgb(byte.MaxValue, (byte) colorValue, (byte) ((uint) (ushort) colorValue >> 8), (byte) (colorValue >> 16)), (Hnc.Controls.Widgets.ColorScheme) null,
                (Hnc.Controls.Widgets.ColorEffect) null, (string) null);
        else
            GetColorButton((NativeTokenHandle*) ((IntPtr) self + 36)).ColorInfo = (Hnc.Controls.Widgets.ColorInfo) null;
    }

    /// <summary>
    /// The raw-value overload writes the stored color and the button's ColorInfo from the same
    /// number.
    /// </summary>
    internal static unsafe void PickerApplyColor(CHwpFrameColorPicker* self, uint color)
    {
        SetColor((CHncColor*) ((IntPtr) self + 44), color);
        if (color != 3238002687U && color != uint.MaxValue)
            GetColorButton((NativeTokenHandle*) ((IntPtr) self + 36)).ColorInfo = new Hnc.Controls.Widgets.ColorInfo(System.Windows.Media.Color.FromArgb(byte.MaxValue, (byte) color, (byte) ((uint) (ushort) color >> 8), (byte) (color >> 16)), (Hnc.Controls.Widgets.ColorScheme) null,
                (Hnc.Controls.Widgets.ColorEffect) null, (string) null);
        else
            GetColorButton((NativeTokenHandle*) ((IntPtr) self + 36)).ColorInfo = (Hnc.Controls.Widgets.ColorInfo) null;
    }

    /// <summary>
    /// Both SliderReadEnabled and SliderCheckEnabled read the same IsEnabled flag, so they always
    /// agree.
    /// </summary>
    internal static unsafe int SliderReadEnabled(CHwpFrameEmbdColorPickerSlider* self)
    {
        return ((Hnc.Controls.Views.View) GetSlider((NativeCookieHandle*) ((IntPtr) self + 36))).IsEnabled ? 1 : 0;
    }

    internal static unsafe int SliderCheckEnabled(CHwpFrameEmbdColorPickerSlider* self)
    {
        return ((Hnc.Controls.Views.View) GetSlider((NativeCookieHandle*) ((IntPtr) self + 36))).IsEnabled ? 1 : 0;
    }

    /// <summary>
    /// Frees COM-allocated memory whose address is the first word of the storage. The word is not
    /// zeroed afterward.
    /// </summary>
    internal static unsafe void ReleaseHandleStorage(
        msclr.interop.details.HandleStorage* self)
    {
        FreeComMemory((void*) *(int*) self);
    }

    /// <summary>
    /// Copies a color picker handle slot by allocating a second GCHandle to the same ColorPicker.
    /// </summary>
    [SpecialName]
    internal static unsafe NativeSlotHandle* CopyColorPickerHandle(NativeSlotHandle* self, NativeSlotHandle* source)
    {
        IntPtr sourceHandle = new IntPtr(*(int*) source);
        IntPtr copy = (IntPtr) GCHandle.Alloc(((GCHandle) sourceHandle).Target);
        *(int*) self = copy.ToInt32();
        return self;
    }

    /// <summary>
    /// Releases the color picker handle and zeroes the slot. Any later GetColorPicker call on that
    /// slot will fail.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeColorPickerHandle(NativeSlotHandle* self)
    {
        IntPtr pointer = new IntPtr(*(int*) self);
        ((GCHandle) pointer).Free();
        *(int*) self = 0;
    }

    /// <summary>
    /// Casts the handle's target to ColorPicker. A target of another type throws
    /// InvalidCastException, and a null target yields null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Hnc.Controls.Widgets.ColorPicker GetColorPicker(NativeSlotHandle* self)
    {
        IntPtr pointer = new IntPtr(*(int*) self);
        return (Hnc.Controls.Widgets.ColorPicker) ((GCHandle) pointer).Target;
    }

    /// <summary>
    /// Works like CopyColorPickerHandle for the color button's slot.
    /// </summary>
    [SpecialName]
    internal static unsafe NativeTokenHandle* CopyColorButtonHandle(NativeTokenHandle* self, NativeTokenHandle* source)
    {
        IntPtr sourceHandle = new IntPtr(*(int*) source);
        IntPtr copy = (IntPtr) GCHandle.Alloc(((GCHandle) sourceHandle).Target);
        *(int*) self = copy.ToInt32();
        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeColorButtonHandle(NativeTokenHandle* self)
    {
        IntPtr pointer = new IntPtr(*(int*) self);
        ((GCHandle) pointer).Free();
        *(int*) self = 0;
    }

    /// <summary>
    /// Resolves the color button slot, which the Picker* entry points read at owner + 36.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Hnc.Controls.Widgets.ColorButton GetColorButton(NativeTokenHandle* self)
    {
        IntPtr pointer = new IntPtr(*(int*) self);
        return (Hnc.Controls.Widgets.ColorButton) ((GCHandle) pointer).Target;
    }

    /// <summary>
    /// Gives a slider slot its own GCHandle to the same Slider.
    /// </summary>
    [SpecialName]
    internal static unsafe NativeCookieHandle* CopySliderHandle(NativeCookieHandle* self, NativeCookieHandle* source)
    {
        IntPtr sourceHandle = new IntPtr(*(int*) source);
        IntPtr copy = (IntPtr) GCHandle.Alloc(((GCHandle) sourceHandle).Target);
        *(int*) self = copy.ToInt32();
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeSliderHandle(NativeCookieHandle* self)
    {
        IntPtr pointer = new IntPtr(*(int*) self);
        ((GCHandle) pointer).Free();
        *(int*) self = 0;
    }

    /// <summary>
    /// Resolves the slider slot that the Slider* entry points read at owner + 36.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Hnc.Controls.Widgets.Slider GetSlider(NativeCookieHandle* self)
    {
        IntPtr pointer = new IntPtr(*(int*) self);
        return (Hnc.Controls.Widgets.Slider) ((GCHandle) pointer).Target;
    }

    /// <summary>
    /// Has an empty body, so the state value is not applied.
    /// </summary>
    internal static unsafe void SetFrameUiState(IHncFrameUIObject* self, uint state)
    {
    }

    /// <summary>
    /// Compares two 16-byte GUIDs as four 32-bit words and returns 1 only when all four match.
    /// Because the comparison short-circuits, it stops at the first word that differs.
    /// </summary>
    internal static unsafe int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        return *(int*) rguid1 == *(int*) rguid2 && *(int*) ((IntPtr) rguid1 + 4) == *(int*) ((IntPtr) rguid2 + 4) && (*(int*) ((IntPtr) rguid1 + 8) == *(int*) ((IntPtr) rguid2 + 8) && *(int*) ((IntPtr) rguid1 + 12) == *(int*) ((IntPtr) rguid2 + 12)) ? 1 : 0;
    }

    /// <summary>
    /// The combo box interface uses the same forwarding scheme: its owner pointer is at offset 4.
    /// </summary>
    internal static unsafe uint ComboBoxAddRef(
        CHwpFrameComboBox.XFrameComboBox* self)
    {
        return ReleaseComRef((CHncComObject*) *(int*) ((IntPtr) self + 4));
    }

    internal static unsafe uint ComboBoxRelease(
        CHwpFrameComboBox.XFrameComboBox* self)
    {
        return GetComRefCount((CHncComObject*) *(int*) ((IntPtr) self + 4));
    }

    internal static unsafe int ComboBoxQueryInterface(
        CHwpFrameComboBox.XFrameComboBox* self,
        _GUID* iid,
        void** ppvObj)
    {
        return (int) QueryComInterface((CHncComObject*) *(int*) ((IntPtr) self + 4), iid, ppvObj);
    }

    /// <summary>
    /// Returns 0 and does not add anything to the managed combo.
    /// </summary>
    internal static unsafe int ComboBoxAddItemAt(
        CHwpFrameComboBox.XFrameComboBox* self,
        int index,
        uint value)
    {
        return 0;
    }

    internal static unsafe int ComboBoxRemoveItem(CHwpFrameComboBox.XFrameComboBox* self, int index) => 0;

    internal static unsafe int ComboBoxGetEditText(CHwpFrameComboBox.XFrameComboBox* self) => 0;

    internal static unsafe int ComboBoxSetItemAt(
        CHwpFrameComboBox.XFrameComboBox* self,
        int index,
        uint value)
    {
        return 0;
    }

    internal static unsafe int ComboBoxGetItemStatus(CHwpFrameComboBox.XFrameComboBox* self) => 0;

    internal static unsafe int ComboBoxGetSelectionStatus(CHwpFrameComboBox.XFrameComboBox* self) => 0;

    internal static unsafe void ComboBoxSetDropState(CHwpFrameComboBox.XFrameComboBox* self,
        int value)
    {
    }

    /// <summary>
    /// Here self is the owning combo object, and its widget handle slot is at self + 36.
    /// </summary>
    internal static unsafe int ComboBoxGetItemsCount(CHwpFrameComboBox* self) =>
        GetComboWidget((NativeTextHandle*) ((IntPtr) self + 36)).ItemsCount;

    internal static unsafe int ComboBoxGetSelectedIndex(CHwpFrameComboBox* self) =>
        GetComboWidget((NativeTextHandle*) ((IntPtr) self + 36)).SelectedIndex;

    /// <summary>
    /// Returns nSelect exactly as passed, even if the widget adjusts or rejects the index.
    /// </summary>
    internal static unsafe int ComboBoxSetSelectedIndex(CHwpFrameComboBox* self, int nSelect)
    {
        GetComboWidget((NativeTextHandle*) ((IntPtr) self + 36)).SelectedIndex = nSelect;
        return nSelect;
    }

    internal static unsafe void ComboBoxClearItems(CHwpFrameComboBox* self) => GetComboWidget((NativeTextHandle*) ((IntPtr) self + 36)).RemoveAll();

    /// <summary>
    /// Removes the item at nIndex, converted to int, and returns the number of items left. For
    /// example, removing one item from 5 returns 4.
    /// </summary>
    internal static unsafe int ComboBoxRemoveItemAt(CHwpFrameComboBox* self, uint nIndex)
    {
        NativeTextHandle* combo = (NativeTextHandle*) ((IntPtr) self + 36);
        GetComboWidget(combo).RemoveItemAt((int) nIndex);
        return GetComboWidget(combo).ItemsCount;
    }

    /// <summary>
    /// Looks the string up through GetItemIndex and ignores nStartAfter. A match also becomes the
    /// selected item. A negative result leaves the selection unchanged and is returned as it is.
    /// </summary>
    internal static unsafe int ComboBoxFindItem(
        CHwpFrameComboBox* self,
        int nStartAfter,
        ushort* lpszString)
    {
        NativeTextHandle* combo = (NativeTextHandle*) ((IntPtr) self + 36);
        // The native UTF-16 string is converted to a managed string before the lookup.
        int itemIndex = GetComboWidget(combo).GetItemIndex(MarshalUtil.ToNetString(lpszString));
        if (itemIndex >= 0)
            GetComboWidget(combo).SelectedIndex = itemIndex;
        return itemIndex;
    }

    /// <summary>
    /// Returns 0 for every index.
    /// </summary>
    internal static unsafe uint ComboBoxGetItemData(CHwpFrameComboBox* self, int nIndex) => 0;

    internal static unsafe int ComboBoxIsDropDownOpen(CHwpFrameComboBox* self)
    {
        return GetComboWidget((NativeTextHandle*) ((IntPtr) self + 36)).IsDropDownOpen ? 1 : 0;
    }

    /// <summary>
    /// Only bOn equal to 1 enables the combo.
    /// </summary>
    internal static unsafe void ComboBoxSetEnabled(CHwpFrameComboBox* self, int bOn)
    {
        ((Hnc.Controls.Views.View) GetComboWidget((NativeTextHandle*) ((IntPtr) self + 36))).IsEnabled = bOn == 1;
    }

    internal static unsafe int ComboBoxGetEnabled(CHwpFrameComboBox* self)
    {
        return ((Hnc.Controls.Views.View) GetComboWidget((NativeTextHandle*) ((IntPtr) self + 36))).IsEnabled ? 1 : 0;
    }

    /// <summary>
    /// The font combo's handle slot is at self + 48, not + 36 like the other controls.
    /// </summary>
    internal static unsafe int FontComboGetCount(CHwpFrameFontComboBox* self) =>
        GetFontNameCombo((NativeBufferHandle*) ((IntPtr) self + 48)).Count;

    internal static unsafe int FontComboGetSelectedIndex(
        CHwpFrameFontComboBox* self)
    {
        return GetFontNameCombo((NativeBufferHandle*) ((IntPtr) self + 48)).SelectedIndex;
    }

    /// <summary>
    /// Returns nSelect without changing the font combo's selection.
    /// </summary>
    internal static unsafe int FontComboSetSelectedIndex(CHwpFrameFontComboBox* self, int nSelect)
    {
        return nSelect;
    }

    internal static unsafe void FontComboClear(
        CHwpFrameFontComboBox* self)
    {
    }

    internal static unsafe int FontComboFindText(
        CHwpFrameFontComboBox* self,
        ushort* lpszString)
    {
        return 0;
    }

    /// <summary>
    /// Returns the index it was given, cast to int, and does not read the combo. For example,
    /// nIndex 7 returns 7.
    /// </summary>
    internal static unsafe int FontComboGetItemAt(CHwpFrameFontComboBox* self, uint nIndex)
    {
        return (int) nIndex;
    }

    internal static unsafe int FontComboFindItem(
        CHwpFrameFontComboBox* self,
        int nStartAfter,
        ushort* lpszString)
    {
        return 0;
    }

    internal static unsafe int FontComboIsDropDownOpen(CHwpFrameFontComboBox* self)
    {
        return GetFontNameCombo((NativeBufferHandle*) ((IntPtr) self + 48)).IsDropDownOpen ? 1 : 0;
    }

    /// <summary>
    /// Returns all-ones (uint.MaxValue) for a negative index or when no font data exists at that
    /// index. Otherwise it returns the value of GetLangIndexAndFontType converted to uint.
    /// </summary>
    internal static unsafe uint FontComboGetLangFontType(CHwpFrameFontComboBox* self, int nIndex)
    {
        if (nIndex < 0)
            return uint.MaxValue;
        Hnc.Office.Controls.Manager.FontData fontData = GetFontNameCombo((NativeBufferHandle*) ((IntPtr) self + 48)).GetAt(nIndex);
        return (object) fontData == null ? uint.MaxValue : (uint) fontData.GetLangIndexAndFontType();
    }

    /// <summary>
    /// As with the other controls, only the value 1 enables the font combo.
    /// </summary>
    internal static unsafe void FontComboSetEnabled(CHwpFrameFontComboBox* self, int bOn)
    {
        ((Hnc.Controls.Views.View) GetFontNameCombo((NativeBufferHandle*) ((IntPtr) self + 48))).IsEnabled = bOn == 1;
    }

    internal static unsafe int FontComboGetEnabled(CHwpFrameFontComboBox* self)
    {
        return ((Hnc.Controls.Views.View) GetFontNameCombo((NativeBufferHandle*) ((IntPtr) self + 48))).IsEnabled ? 1 : 0;
    }

    /// <summary>
    /// Fills the slot with a new GCHandle whose target is null. The slot is then nonzero and can be
    /// freed, while GetComboWidget returns null until a Combo is assigned.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe NativeTextHandle* CreateComboHandle(NativeTextHandle* self)
    {
        IntPtr pointer = (IntPtr) GCHandle.Alloc((object) null);
        *(int*) self = pointer.ToInt32();
        return self;
    }

    /// <summary>
    /// Gives a combo slot its own GCHandle to the same Combo, which must be freed separately with
    /// FreeComboHandle.
    /// </summary>
    [SpecialName]
    internal static unsafe NativeTextHandle* CopyComboHandle(NativeTextHandle* self, NativeTextHandle* source)
    {
        IntPtr sourceHandle = new IntPtr(*(int*) source);
        IntPtr copy = (IntPtr) GCHandle.Alloc(((GCHandle) sourceHandle).Target);
        *(int*) self = copy.ToInt32();
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeComboHandle(NativeTextHandle* self)
    {
        IntPtr pointer = new IntPtr(*(int*) self);
        ((GCHandle) pointer).Free();
        *(int*) self = 0;
    }

    /// <summary>
    /// Works the same as GetComboWidget; both cast the handle's target to Combo.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Hnc.Controls.Widgets.Combo GetComboControl(NativeTextHandle* self)
    {
        IntPtr pointer = new IntPtr(*(int*) self);
        return (Hnc.Controls.Widgets.Combo) ((GCHandle) pointer).Target;
    }

    [SecuritySafeCritical]
    internal static unsafe Hnc.Controls.Widgets.Combo GetComboWidget(NativeTextHandle* self)
    {
        IntPtr pointer = new IntPtr(*(int*) self);
        return (Hnc.Controls.Widgets.Combo) ((GCHandle) pointer).Target;
    }

    /// <summary>
    /// Copies the font combo's handle slot, the one read at owner + 48, by allocating a second
    /// handle to the same target.
    /// </summary>
    [SpecialName]
    internal static unsafe NativeBufferHandle* CopyFontComboHandle(NativeBufferHandle* self, NativeBufferHandle* source)
    {
        IntPtr sourceHandle = new IntPtr(*(int*) source);
        IntPtr copy = (IntPtr) GCHandle.Alloc(((GCHandle) sourceHandle).Target);
        *(int*) self = copy.ToInt32();
        return self;
    }
}
