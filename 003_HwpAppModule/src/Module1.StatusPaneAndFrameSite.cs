/*
 * Bridges native frame objects to managed widgets and to a managed frame-site client by keeping
 * GCHandle values as 32-bit integers inside native structs. Alloc methods put a handle with no
 * target into a slot. Copy methods give a second slot its own handle to the same target. Free
 * methods release a slot's handle and zero the slot, so each handle must be freed exactly once.
 * The image list picker, status bar text and spin thunks read an owner pointer at offset 4 and
 * forward to the owner. The frame-site proxy methods read a client handle at offset 4, convert
 * native strings and int flags to managed values, and turn the results back into ints or pointers.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Media;
using Hnc.Controls.AttrType;
using Hnc.Controls.Views;
using HncBaseModule;
using HncFrameAutomation;
using HncOfficeModule;
using HwpAppModule;

internal partial class Module1 {

    /// <summary>
    /// Allocates a new normal GCHandle to the same target as the handle in other and stores it in
    /// self. The two slots then own separate handles: freeing one leaves the other valid, and each
    /// must be released with FreeLabelHandle. The other slot must hold a live handle, because
    /// converting a zero value back to a GCHandle throws.
    /// </summary>
    internal static unsafe NativeShareOps* CopyLabelHandle(NativeShareOps* self, NativeShareOps* other) {
        IntPtr handleValue = new IntPtr(*(int*)other);
        IntPtr value;
        // The explicit IntPtr-to-GCHandle conversion rebuilds the handle from the integer kept in
        // the native slot.
        GCHandle handle = (GCHandle)handleValue;
        value = (IntPtr)GCHandle.Alloc(handle.Target);
        *(int*)self = value.ToInt32();
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeLabelHandle(NativeShareOps* self) {
        // The slot must hold a live handle when this is called. Zeroing it afterwards leaves the
        // slot empty, so a second Free on the same slot hits a zero value instead of a released
        // handle.
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Works like CopyLabelHandle, but for slots that hold list widgets. The copy owns its own
    /// handle and must be released with FreeListHandle.
    /// </summary>
    internal static unsafe NativeAttachOps* CopyListHandle(NativeAttachOps* self, NativeAttachOps* other) {
        IntPtr handleValue = new IntPtr(*(int*)other);
        IntPtr value;
        GCHandle handle = (GCHandle)handleValue;
        value = (IntPtr)GCHandle.Alloc(handle.Target);
        *(int*)self = value.ToInt32();
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeListHandle(NativeAttachOps* self) {
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Gives self its own handle to other's target. The result must be released with
    /// FreeWindowHandle.
    /// </summary>
    internal static unsafe NativeTransferOps* CopyWindowHandle(NativeTransferOps* self, NativeTransferOps* other) {
        IntPtr handleValue = new IntPtr(*(int*)other);
        IntPtr value;
        GCHandle handle = (GCHandle)handleValue;
        value = (IntPtr)GCHandle.Alloc(handle.Target);
        *(int*)self = value.ToInt32();
        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeWindowHandle(NativeTransferOps* self) {
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Gives self its own handle to the frame-site client that other points at. The copy must be
    /// released with FreeFrameSiteHandle.
    /// </summary>
    internal static unsafe NativeRelocationOps* CopyFrameSiteHandle(NativeRelocationOps* self, NativeRelocationOps* other) {
        IntPtr handleValue = new IntPtr(*(int*)other);
        IntPtr value;
        GCHandle handle = (GCHandle)handleValue;
        value = (IntPtr)GCHandle.Alloc(handle.Target);
        *(int*)self = value.ToInt32();
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeFrameSiteHandle(NativeRelocationOps* self) {
        // Releases the frame-site client handle and clears the slot. After this,
        // GetFrameSiteClient on the same slot cannot be used until a new handle is stored.
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Gives self its own handle to the automation-site client in other. The copy must be released
    /// with FreeAutomationSiteHandle.
    /// </summary>
    internal static unsafe NativeCloneOps* CopyAutomationSiteHandle(NativeCloneOps* self, NativeCloneOps* other) {
        IntPtr handleValue = new IntPtr(*(int*)other);
        IntPtr value;
        GCHandle handle = (GCHandle)handleValue;
        value = (IntPtr)GCHandle.Alloc(handle.Target);
        *(int*)self = value.ToInt32();
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeAutomationSiteHandle(NativeCloneOps* self) {
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Clearing releases the whole storage, not just the elements, so the container ends with all
    /// three pointers zero.
    /// </summary>
    internal static unsafe void ClearContainer(BindingEntry* self) {
        FreeContainerStorage(self);
    }

    /// <summary>
    /// The struct is read as three 4-byte pointers: first element at offset 0, end of the used
    /// range at 4, end of the storage at 8. A zero first pointer means no storage was allocated,
    /// and the call does nothing.
    /// </summary>
    internal static unsafe void FreeContainerBuffer(EaNode* self) {
        if (*(int*)self != 0) {
            DestroyContainerBase((std._Container_base0*)self);
            // The elements in the range from first to last are destroyed before the block is
            // deleted, because ClearString needs the memory to still be live.
            DestroyStringRange(self, *(CHncStringW**)self, *(CHncStringW**)((byte*)self + 4));
            delete(*(void**)self);
            *(int*)self = 0;
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
        }
    }

    /// <summary>
    /// Uses the same three-pointer layout as FreeContainerBuffer, but each element is an 8-byte
    /// entry whose string sits at entry offset 4.
    /// </summary>
    internal unsafe static void FreeContainerStorage(BindingEntry* self) {
        if (*(int*)self != 0) {
            DestroyContainerBase((std._Container_base0*)self);
            DestroyStringEntryRange(self, *(std.StringEntry**)self, *(std.StringEntry**)((byte*)self + 4));
            delete(*(void**)self);
            *(int*)self = 0;
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
        }
    }

    /// <summary>
    /// Walks the range in 4-byte steps, one string per step. For example, a range 12 bytes long
    /// clears three strings. The loop stops only when ptr equals _Last exactly, so the range length
    /// must be a multiple of 4. An empty range (_First equal to _Last) clears nothing.
    /// </summary>
    internal unsafe static void DestroyStringRange(EaNode* self, CHncStringW* _First, CHncStringW* _Last) {
        CHncStringW* ptr = _First;
        if (ptr != _Last) {
            do {
                ClearString(ptr);
                ptr = (CHncStringW*)((byte*)ptr + 4);
            } while (ptr != _Last);
        }
    }

    internal unsafe static void DestroyStringEntryRange(BindingEntry* self, std.StringEntry* _First, std.StringEntry* _Last) {
        std.StringEntry* ptr = _First;
        if (ptr != _Last) {
            do {
                // Only the string half of each entry needs clearing. The first 4 bytes of the
                // entry are left alone.
                ClearString((CHncStringW*)((byte*)ptr + 4));
                // The step is 8 bytes, one whole entry. A 16-byte range clears the strings of two
                // entries.
                ptr = (std.StringEntry*)((byte*)ptr + 8);
            } while (ptr != _Last);
        }
    }

    /// <summary>
    /// Each picker thunk receives the interface struct. At offset 4 it holds a pointer to its
    /// owning object, and the call is forwarded there.
    /// </summary>
    internal static unsafe uint AddRefImageListPicker(CHwpFrameImageListPicker.XFrameImageListPicker* self) {
        return ReleaseComRef(*(CHncComObject**)((byte*)self + 4));
    }

    internal static unsafe uint ReleaseImageListPicker(CHwpFrameImageListPicker.XFrameImageListPicker* self) {
        return GetComRefCount(*(CHncComObject**)((byte*)self + 4));
    }

    /// <summary>
    /// The interface query resolves against the owning object, so every interface it exposes is
    /// found from this one entry.
    /// </summary>
    internal static unsafe int QueryImageListPickerInterface(CHwpFrameImageListPicker.XFrameImageListPicker* self, _GUID* iid, void** ppvObj) {
        return (int)QueryComInterface(*(CHncComObject**)((byte*)self + 4), iid, ppvObj);
    }

    /// <summary>
    /// Returns a fixed 0 and does not look at the widget.
    /// </summary>
    internal static unsafe int ImageListPickerUnused(CHwpFrameImageListPicker.XFrameImageListPicker* self) {
        return 0;
    }

    internal static unsafe int ImageListPickerIsEnabled(CHwpFrameImageListPicker.XFrameImageListPicker* self) {
        return ImageListPickerIsEnabledNative(*(CHwpFrameImageListPicker**)((byte*)self + 4));
    }

    /// <summary>
    /// Returns no text: the caller receives a null pointer.
    /// </summary>
    internal static unsafe ushort* ImageListPickerNullText(CHwpFrameImageListPicker.XFrameImageListPicker* self) {
        return null;
    }

    internal static unsafe void SetImageListPickerEnabled(CHwpFrameImageListPicker.XFrameImageListPicker* self, int enabled) {
        // Goes from the interface struct to its owner (the pointer at offset 4), then to the list
        // handle slot at owner offset 36.
        Hnc.Controls.Widgets.List list = GetListWidget((NativeAttachOps*)(*(byte**)((byte*)self + 4) + 36));
        // Only the exact value 1 enables the list. For example, enabled = 2 disables it, even
        // though it is nonzero.
        bool isEnabled = enabled == 1;
        ((View)list).IsEnabled = isEnabled;
    }

    /// <summary>
    /// Accepts the flag and ignores it.
    /// </summary>
    internal static unsafe void IgnoreImageListPickerFlag(CHwpFrameImageListPicker.XFrameImageListPicker* self, int flag) {
    }

    internal static unsafe void IgnoreImageListPickerText(CHwpFrameImageListPicker.XFrameImageListPicker* self, ushort* text) {
    }

    internal static unsafe void SetImageListPickerSelectedIndex(CHwpFrameImageListPicker.XFrameImageListPicker* self, int index) {
        // The index is passed to the list widget without any range check here. What happens to an
        // out-of-range value depends on the widget.
        GetListWidget((NativeAttachOps*)(*(byte**)((byte*)self + 4) + 36)).SelectedIndex = index;
    }

    internal static unsafe void SetImageListPickerRange(CHwpFrameImageListPicker.XFrameImageListPicker* self, int index, uint rangeStart, uint rangeEnd) {
        SetImageListPickerRangeNative(*(CHwpFrameImageListPicker**)((byte*)self + 4), index, rangeStart, rangeEnd);
    }

    /// <summary>
    /// Reports no flags for any index.
    /// </summary>
    internal static unsafe uint GetImageListPickerFlags(CHwpFrameImageListPicker.XFrameImageListPicker* self, int index) {
        return 0u;
    }

    /// <summary>
    /// Takes the owner pointer directly, not the interface struct, so the list handle is found at
    /// offset 36 of self itself.
    /// </summary>
    internal static unsafe int ImageListPickerIsEnabledNative(CHwpFrameImageListPicker* self) {
        bool enabledValue = true;
        // Returns 1 only when the widget reports IsEnabled as true, and 0 otherwise.
        return (((View)GetListWidget((NativeAttachOps*)((byte*)self + 36))).IsEnabled == enabledValue) ? 1 : 0;
    }

    [SecuritySafeCritical]
    internal static unsafe Hnc.Controls.Widgets.List GetListWidget(NativeAttachOps* self) {
        // Casts the handle's target to a list. A handle with no target yields null, and a target
        // of another type throws InvalidCastException.
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        return (Hnc.Controls.Widgets.List)handle.Target;
    }

    /// <summary>
    /// The status bar text thunks follow the picker pattern: the owning text pane pointer is at
    /// offset 4, and each call is forwarded to it.
    /// </summary>
    internal static unsafe uint AddRefStatusBarText(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self) {
        return ReleaseComRef(*(CHncComObject**)((byte*)self + 4));
    }

    internal static unsafe uint ReleaseStatusBarText(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self) {
        return GetComRefCount(*(CHncComObject**)((byte*)self + 4));
    }

    internal static unsafe int QueryStatusBarTextInterface(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self, _GUID* iid, void** ppvObj) {
        return (int)QueryComInterface(*(CHncComObject**)((byte*)self + 4), iid, ppvObj);
    }

    internal static unsafe void IgnoreStatusBarTextFlag(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self, int flag) {
    }

    /// <summary>
    /// Ends up setting the button's checked state, exactly as SetStatusBarTextCheck does.
    /// </summary>
    internal static unsafe void SetStatusBarTextFlag(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self, int check) {
        SetPaneCheckedFlag(*(CHwpFrameTextPaneCtrl**)((byte*)self + 4), check);
    }

    internal static unsafe void SetStatusBarText(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self, ushort* text) {
        SetPaneText(*(CHwpFrameTextPaneCtrl**)((byte*)self + 4), text);
    }

    internal static unsafe int StatusBarTextUnused(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self) {
        return 0;
    }

    internal static unsafe void SetStatusBarTextCheck(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self, int check) {
        SetPaneChecked(*(CHwpFrameTextPaneCtrl**)((byte*)self + 4), check);
    }

    internal static unsafe int GetStatusBarTextCheck(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self) {
        return IsPaneChecked(*(CHwpFrameTextPaneCtrl**)((byte*)self + 4));
    }

    internal static unsafe void IgnoreStatusBarTextValue(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self, int value) {
    }

    /// <summary>
    /// Always reports 1, whatever the pane's state.
    /// </summary>
    internal static unsafe int StatusBarTextReadyState(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self) {
        return 1;
    }

    internal static unsafe void IgnoreStatusBarTextId(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self, uint id) {
    }

    /// <summary>
    /// Reports an id of 0 for every pane.
    /// </summary>
    internal static unsafe uint StatusBarTextIdValue(CHwpFrameTextPaneCtrl.XFrameSBTextCtrl* self) {
        return 0u;
    }

    /// <summary>
    /// The button slot at offset 36 takes priority. The label slot at offset 40 is used only when
    /// the button handle has no target. If neither has a target, nothing changes.
    /// szPaneContextString is not read.
    /// </summary>
    internal static unsafe void SetPaneCaption(CHwpFrameTextPaneCtrl* self, ushort* szPaneString, ushort* szPaneContextString) {
        // Converted before either slot is checked, so the conversion happens even when no widget
        // gets the text.
        string value = MarshalUtil.ToNetString(szPaneString);
        CHwpFrameTextPaneCtrl* ptr = (CHwpFrameTextPaneCtrl*)((byte*)self + 36);
        // PeekButton returns null for a handle allocated with a null target, which is how a pane
        // without a button is detected.
        if (!object.ReferenceEquals(PeekButton((NativeSwapOps*)ptr), null)) {
            GetButton((NativeSwapOps*)ptr).Caption = value;
            return;
        }
        ptr = (CHwpFrameTextPaneCtrl*)((byte*)self + 40);
        if (!object.ReferenceEquals(PeekLabel((NativeShareOps*)ptr), null)) {
            GetLabel((NativeShareOps*)ptr).Caption = value;
        }
    }

    internal static unsafe void SetPaneTextColor(CHwpFrameTextPaneCtrl* self, uint color) {
        // Unpacks the packed color byte by byte: bits 0 to 7 are red, 8 to 15 are green, 16 to 23
        // are blue, and the top byte is dropped. For example, 0x00336699 becomes R=0x99, G=0x66,
        // B=0x33.
        Color color2 = Color.FromRgb((byte)color, (byte)((ushort)color >> 8), (byte)(color >> 16));
        CHwpFrameTextPaneCtrl* ptr = (CHwpFrameTextPaneCtrl*)((byte*)self + 36);
        // Only a button gets the color. A label-only pane is left unchanged.
        if (!object.ReferenceEquals(PeekButton((NativeSwapOps*)ptr), null)) {
            ((Hnc.Controls.Widgets.MenuItemBase)GetButton((NativeSwapOps*)ptr)).SetTextColor(color2);
        }
    }

    /// <summary>
    /// Checks the button first, then the label. A pane counts as visible only when its widget's
    /// Visibility equals Visible; any other value gives 0. A pane with neither widget also gives 0.
    /// </summary>
    internal static unsafe int IsPaneVisible(CHwpFrameTextPaneCtrl* self) {
        CHwpFrameTextPaneCtrl* ptr = (CHwpFrameTextPaneCtrl*)((byte*)self + 36);
        if (!object.ReferenceEquals(PeekButton((NativeSwapOps*)ptr), null)) {
            Visibility visibility = ((View)GetButton((NativeSwapOps*)ptr)).Visibility;
            Visibility val = Visibility.Visible;
            return (visibility == val) ? 1 : 0;
        }
        ptr = (CHwpFrameTextPaneCtrl*)((byte*)self + 40);
        if (!object.ReferenceEquals(PeekLabel((NativeShareOps*)ptr), null)) {
            Visibility visibility = ((View)GetLabel((NativeShareOps*)ptr)).Visibility;
            Visibility val = Visibility.Visible;
            return (visibility == val) ? 1 : 0;
        }
        return 0;
    }

    /// <summary>
    /// Only nCheck == 1 checks the button; 0, 2 or -1 all uncheck it. Label-only panes ignore the
    /// call.
    /// </summary>
    internal static unsafe void SetPaneCheckedFlag(CHwpFrameTextPaneCtrl* self, int nCheck) {
        CHwpFrameTextPaneCtrl* ptr = (CHwpFrameTextPaneCtrl*)((byte*)self + 36);
        if (!object.ReferenceEquals(PeekButton((NativeSwapOps*)ptr), null)) {
            bool? isChecked = nCheck == 1;
            GetButton((NativeSwapOps*)ptr).IsChecked = isChecked;
        }
    }

    /// <summary>
    /// Same priority as SetPaneCaption: if a button exists, its caption is set; otherwise the
    /// label's caption is set; otherwise nothing happens.
    /// </summary>
    internal static unsafe void SetPaneText(CHwpFrameTextPaneCtrl* self, ushort* szText) {
        string value = MarshalUtil.ToNetString(szText);
        CHwpFrameTextPaneCtrl* ptr = (CHwpFrameTextPaneCtrl*)((byte*)self + 36);
        if (!object.ReferenceEquals(PeekButton((NativeSwapOps*)ptr), null)) {
            GetButton((NativeSwapOps*)ptr).Caption = value;
            return;
        }
        ptr = (CHwpFrameTextPaneCtrl*)((byte*)self + 40);
        if (!object.ReferenceEquals(PeekLabel((NativeShareOps*)ptr), null)) {
            GetLabel((NativeShareOps*)ptr).Caption = value;
        }
    }

    internal static unsafe void SetPaneChecked(CHwpFrameTextPaneCtrl* self, int bCheck) {
        CHwpFrameTextPaneCtrl* ptr = (CHwpFrameTextPaneCtrl*)((byte*)self + 36);
        if (!object.ReferenceEquals(PeekButton((NativeSwapOps*)ptr), null)) {
            bool? isChecked = bCheck == 1;
            GetButton((NativeSwapOps*)ptr).IsChecked = isChecked;
        }
    }

    /// <summary>
    /// IsChecked is a nullable bool, so both null and false give 0. Only an explicit true gives 1.
    /// A pane without a button also gives 0.
    /// </summary>
    internal static unsafe int IsPaneChecked(CHwpFrameTextPaneCtrl* self) {
        CHwpFrameTextPaneCtrl* ptr = (CHwpFrameTextPaneCtrl*)((byte*)self + 36);
        if (!object.ReferenceEquals(PeekButton((NativeSwapOps*)ptr), null)) {
            bool? isChecked = GetButton((NativeSwapOps*)ptr).IsChecked;
            bool? val = true;
            return (isChecked.Equals(val) == true) ? 1 : 0;
        }
        return 0;
    }

    internal static unsafe void SetPaneEnabled(CHwpFrameTextPaneCtrl* self, int bEnable) {
        // Offset 48 caches the last enable value, so a repeated value returns before touching the
        // widget.
        if (*(int*)((byte*)self + 48) == bEnable) {
            return;
        }
        *(int*)((byte*)self + 48) = bEnable;
        CHwpFrameTextPaneCtrl* ptr = (CHwpFrameTextPaneCtrl*)((byte*)self + 36);
        if (!object.ReferenceEquals(PeekButton((NativeSwapOps*)ptr), null)) {
            // Only 1 enables. For example, bEnable = 2 is cached as 2 and disables the button; a
            // later call with 1 then differs from the cache and enables it.
            bool isEnabled = bEnable == 1;
            GetButton((NativeSwapOps*)ptr).IsEnabled = isEnabled;
        }
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe NativeSwapOps* AllocButtonHandle(NativeSwapOps* self) {
        // Allocates a normal handle with a null target. The slot then holds a live handle, and
        // PeekButton on it returns null.
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(int*)self = value.ToInt32();
        return self;
    }

    [SecuritySafeCritical]
    internal static unsafe Hnc.Controls.Widgets.Button PeekButton(NativeSwapOps* self) {
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        return (Hnc.Controls.Widgets.Button)handle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe Hnc.Controls.Widgets.Button GetButton(NativeSwapOps* self) {
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        return (Hnc.Controls.Widgets.Button)handle.Target;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe NativeShareOps* AllocLabelHandle(NativeShareOps* self) {
        // The label slot starts with a live handle whose target is null. PeekLabel returns null
        // for it until a label is stored as the target.
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(int*)self = value.ToInt32();
        return self;
    }

    [SecuritySafeCritical]
    internal static unsafe Hnc.Controls.Widgets.Label PeekLabel(NativeShareOps* self) {
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        return (Hnc.Controls.Widgets.Label)handle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe Hnc.Controls.Widgets.Label GetLabel(NativeShareOps* self) {
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        return (Hnc.Controls.Widgets.Label)handle.Target;
    }

    /// <summary>
    /// The path is converted to a managed string, and the client's bool result is returned to
    /// native code as 1 or 0.
    /// </summary>
    internal static unsafe int OpenDocumentFromSite(HwpFrameSiteProxy* self, ushort* szPath, uint openType, uint openAttr) {
        string path = MarshalUtil.ToNetString(szPath);
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnOpenDocument(path, openType, openAttr) ? 1 : 0;
    }

    /// <summary>
    /// The IntPtr from the client is returned as a raw pointer, with no ownership change.
    /// </summary>
    internal static unsafe WindowHandle* GetSiteWindowHandle(HwpFrameSiteProxy* self) {
        IntPtr intPtr = GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnGetWindowHandle();
        return (WindowHandle*)intPtr.ToPointer();
    }

    internal static unsafe int GetSiteFrameMode(HwpFrameSiteProxy* self) {
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnGetFrameMode();
    }

    internal static unsafe void EndSitePreviewMode(HwpFrameSiteProxy* self) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnEndPreviewFrameMode();
    }

    internal static unsafe int GetSiteViewMode(HwpFrameSiteProxy* self) {
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnGetViewMode();
    }

    internal static unsafe int GetSiteActiveTabSplitStatus(HwpFrameSiteProxy* self) {
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnGetActiveTabSplitStatus();
    }

    internal static unsafe void MergeSiteColumn(HwpFrameSiteProxy* self) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnMergeColumn();
    }

    internal static unsafe void MergeSiteRow(HwpFrameSiteProxy* self) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnMergeRow();
    }

    internal static unsafe void MergeSiteMemo(HwpFrameSiteProxy* self) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnMergeMemo();
    }

    internal static unsafe void SplitSiteColumn(HwpFrameSiteProxy* self) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnSplitColumn();
    }

    internal static unsafe void SplitSiteRow(HwpFrameSiteProxy* self) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnSplitRow();
    }

    internal static unsafe void SplitSiteMemo(HwpFrameSiteProxy* self) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnSplitMemo();
    }

    /// <summary>
    /// Unwraps the managed view the client returns into its native pointer through GetNative.
    /// </summary>
    internal static unsafe CHFrameAppView* GetSiteActiveTabView(HwpFrameSiteProxy* self, int dir) {
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnGetActiveTabAppView(dir).GetNative();
    }

    /// <summary>
    /// Each int is turned into a bool by comparing it with 1: splitview gives the third argument
    /// and diffDoc gives the fourth. For example, diffDoc = 1 with splitview = 0 passes false, then
    /// true.
    /// </summary>
    internal static unsafe CHwpMainFrame* DiffSiteDocuments(HwpFrameSiteProxy* self, ushort* srcpath, ushort* targetpath, int splitview, int diffDoc) {
        string srcFileName = MarshalUtil.ToNetString(srcpath);
        string targetFileName = MarshalUtil.ToNetString(targetpath);
        bool viewSplit = diffDoc == 1;
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnDiffDocs(srcFileName, targetFileName, splitview == 1, viewSplit).GetNative();
    }

    /// <summary>
    /// Passes the index through unchecked and unwraps the returned document to its native pointer.
    /// </summary>
    internal static unsafe CHFrameAppDoc* GetSiteFrameDoc(HwpFrameSiteProxy* self, int index) {
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).GetFrameAppDoc(index).GetNative();
    }

    internal static unsafe void SetSiteWaitCursor(HwpFrameSiteProxy* self) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).SetWaitCursor();
    }

    /// <summary>
    /// Unlike ShowSiteWindow, any nonzero value counts as true here. For example, bAskSave = -1
    /// asks to save, while show = -1 in ShowSiteWindow hides the window. The three flags are passed
    /// in the order update, ask-save, close-frame.
    /// </summary>
    internal static unsafe int CloseSiteActiveTab(HwpFrameSiteProxy* self, int bupdate, int bAskSave, int bclose_frame) {
        int closeFrame;
        if (bclose_frame == 0) {
            closeFrame = 0;
        }
        else {
            closeFrame = 1;
        }
        bool closeFlag = closeFrame != 0;
        int askSave;
        if (bAskSave == 0) {
            askSave = 0;
        }
        else {
            askSave = 1;
        }
        bool askFlag = askSave != 0;
        int updateValue;
        if (bupdate == 0) {
            updateValue = 0;
        }
        else {
            updateValue = 1;
        }
        bool updateFlag = updateValue != 0;
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).CloseActiveTab(updateFlag, askFlag, closeFlag) ? 1 : 0;
    }

    /// <summary>
    /// Any nonzero isCloseFrame becomes true. The option is passed through unchanged.
    /// </summary>
    internal static unsafe int CloseSiteFrame(HwpFrameSiteProxy* self, uint option, int isCloseFrame) {
        int closeFrame;
        if (isCloseFrame == 0) {
            closeFrame = 0;
        }
        else {
            closeFrame = 1;
        }
        bool closeFlag = closeFrame != 0;
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnCloseFrame(option, closeFlag) ? 1 : 0;
    }

    /// <summary>
    /// Only bShow == 1 shows the workspace item; any other value hides it.
    /// </summary>
    internal static unsafe void ShowSiteWorkspace(HwpFrameSiteProxy* self, int aid, int bShow) {
        bool showFlag = bShow == 1;
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).ShowWorkSpace(aid, showFlag);
    }

    internal static unsafe int GetSiteTabCount(HwpFrameSiteProxy* self) {
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).GetTabCount();
    }

    /// <summary>
    /// A null path or format pointer is passed on as a null string, not converted. The client
    /// therefore sees null rather than an empty string.
    /// </summary>
    internal static unsafe int SaveSiteDocumentAs(HwpFrameSiteProxy* self, uint saveattr, ushort* pszpath, ushort* pszFormat) {
        string path = null;
        string format = null;
        if (pszpath != null) {
            path = MarshalUtil.ToNetString(pszpath);
        }
        if (pszFormat != null) {
            format = MarshalUtil.ToNetString(pszFormat);
        }
        bool result = GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).SaveAsDocument(saveattr, path, format);
        return result ? 1 : 0;
    }

    /// <summary>
    /// Same null handling as SaveSiteDocumentAs, without the save attributes.
    /// </summary>
    internal static unsafe int SaveSiteActiveDocument(HwpFrameSiteProxy* self, ushort* pszpath, ushort* pszFormat) {
        string path = null;
        string format = null;
        if (pszpath != null) {
            path = MarshalUtil.ToNetString(pszpath);
        }
        if (pszFormat != null) {
            format = MarshalUtil.ToNetString(pszFormat);
        }
        bool result = GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).SaveActiveDocument(path, format);
        return result ? 1 : 0;
    }

    internal static unsafe void SetSiteActiveTabView(HwpFrameSiteProxy* self, CHFrameAppView* pAppView) {
        // The native view pointer itself is what gets passed as the IntPtr argument.
        IntPtr hWnd = (IntPtr)(void*)pAppView;
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).SetActiveTabView(hWnd);
    }

    internal static unsafe void PopupSiteMenu(HwpFrameSiteProxy* self, int contextId, HMENU__* addMenu) {
        // The native menu handle is passed through unchanged as an IntPtr.
        IntPtr intPtr = (IntPtr)(void*)addMenu;
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).PopupMenu(contextId, intPtr);
    }

    /// <summary>
    /// The bool is marshalled back to native code as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSitePopupMenuShown(HwpFrameSiteProxy* self) {
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).IsShowPopupMenu();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SiteCreateNewTab(HwpFrameSiteProxy* self) {
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnCreateNewTab();
    }

    internal static unsafe void ShowSiteWindow(HwpFrameSiteProxy* self, int show) {
        // Only show == 1 shows the window; 0 and any other value hide it.
        bool show2 = show == 1;
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnShowWindow(show2);
    }

    internal static unsafe void UpdateSiteLayout(HwpFrameSiteProxy* self) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnUpdateLayout();
    }

    /// <summary>
    /// The sync flag arrives as a single byte and is passed through together with the flags.
    /// </summary>
    internal static unsafe void UpdateSiteUI(HwpFrameSiteProxy* self, int flags, [MarshalAs(UnmanagedType.U1)] bool sync) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnUpdateUI(flags, sync);
    }

    internal static unsafe void UpdateSiteRuler(HwpFrameSiteProxy* self) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnUpdateRuler();
    }

    /// <summary>
    /// Returns the raw interface pointer stored at offset 8, without going through a GCHandle.
    /// </summary>
    internal static unsafe IFrameAutomationSite* GetSiteAutomationSite(HwpFrameSiteProxy* self) {
        return *(IFrameAutomationSite**)((byte*)self + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSiteWorkspaceItemShown(HwpFrameSiteProxy* self, int aID) {
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnIsShowWorkspaceItem(aID);
    }

    internal static unsafe void SetSiteProgressStatus(HwpFrameSiteProxy* self, int value, ushort* text) {
        HwpFrameSiteProxy* ptr = (HwpFrameSiteProxy*)((byte*)self + 4);
        IHwpFrameSiteCli hwpFrameSiteCli = GetFrameSiteClient((NativeRelocationOps*)ptr);
        // This is the one proxy method that checks for a missing client. A null client returns
        // silently instead of calling ProgressStatus.
        if (hwpFrameSiteCli == null) {
            return;
        }
        // A null pointer, or a string whose first character is zero, is sent as string.Empty. The
        // client therefore never receives null text.
        if (text != null && *text != 0) {
            string hncString = MarshalUtil.ToNetString(text);
            hwpFrameSiteCli.ProgressStatus(value, hncString);
        }
        else {
            hwpFrameSiteCli.ProgressStatus(value, string.Empty);
        }
    }

    internal static unsafe void SetSiteEmbeddingStyle(HwpFrameSiteProxy* self, [MarshalAs(UnmanagedType.U1)] bool embedding) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnSetEmbeddingStyle(embedding);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetSiteEmbeddingStyle(HwpFrameSiteProxy* self) {
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnGetEmbeddingStyle();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSiteDocTabArea(HwpFrameSiteProxy* self) {
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnIsDocTabArea();
    }

    /// <summary>
    /// The visibility flag arrives as one byte and is passed as is.
    /// </summary>
    internal static unsafe void SetSiteDocTabAreaVisible(HwpFrameSiteProxy* self, [MarshalAs(UnmanagedType.U1)] bool visible) {
        GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnSetDocTabAres(visible);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSiteLauncherShown(HwpFrameSiteProxy* self) {
        return GetFrameSiteClient((NativeRelocationOps*)((byte*)self + 4)).OnIsShowLauncher();
    }

    [SecuritySafeCritical]
    internal static unsafe IFrameAutomationSiteCli GetAutomationSiteClient(NativeCloneOps* self) {
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        return (IFrameAutomationSiteCli)handle.Target;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe NativeRelocationOps* AllocFrameSiteHandle(NativeRelocationOps* self) {
        // Starts the client slot with a live handle and no target. GetFrameSiteClient returns null
        // until a target is set, and most proxy methods would then fail on the call.
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(int*)self = value.ToInt32();
        return self;
    }

    [SecuritySafeCritical]
    internal static unsafe IHwpFrameSiteCli GetFrameSiteClient(NativeRelocationOps* self) {
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        return (IHwpFrameSiteCli)handle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe IHwpFrameSiteCli GetFrameSiteClientHandle(NativeRelocationOps* self) {
        IntPtr handleValue = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handleValue;
        return (IHwpFrameSiteCli)handle.Target;
    }

    /// <summary>
    /// The spin thunks also reach their owner through the pointer at offset 4. Apart from the
    /// reference counting, the interface query and the two getters at the end, each one returns a
    /// fixed value.
    /// </summary>
    internal static unsafe uint AddRefSpin(CHwpFrameSpin.XFrameSpin* self) {
        return ReleaseComRef(*(CHncComObject**)((byte*)self + 4));
    }

    internal static unsafe uint ReleaseSpin(CHwpFrameSpin.XFrameSpin* self) {
        return GetComRefCount(*(CHncComObject**)((byte*)self + 4));
    }

    internal static unsafe int QuerySpinInterface(CHwpFrameSpin.XFrameSpin* self, _GUID* iid, void** ppvObj) {
        return (int)QueryComInterface(*(CHncComObject**)((byte*)self + 4), iid, ppvObj);
    }

    internal static unsafe int SpinInitialState(CHwpFrameSpin.XFrameSpin* self) {
        return 0;
    }

    internal static unsafe int SpinValidState(CHwpFrameSpin.XFrameSpin* self) {
        return 0;
    }

    internal static unsafe int SpinSetRange(CHwpFrameSpin.XFrameSpin* self, int range) {
        return 0;
    }

    internal static unsafe void SpinReset(CHwpFrameSpin.XFrameSpin* self) {
    }

    internal static unsafe int SpinSetText(CHwpFrameSpin.XFrameSpin* self, int index, ushort* text, uint data, int flag) {
        return 0;
    }

    internal static unsafe int SpinSetCaption(CHwpFrameSpin.XFrameSpin* self, ushort* caption) {
        return 0;
    }

    internal static unsafe int SpinSetStyle(CHwpFrameSpin.XFrameSpin* self, uint style) {
        return 0;
    }

    /// <summary>
    /// Returns -1 for every input, unlike the zero that the other spin stubs return.
    /// </summary>
    internal static unsafe int SpinFindText(CHwpFrameSpin.XFrameSpin* self, int start, ushort* text, int exact) {
        return -1;
    }

    internal static unsafe int SpinGetTextAt(CHwpFrameSpin.XFrameSpin* self, int index, ushort* buffer) {
        return 0;
    }

    internal static unsafe int SpinSetUnsignedValue(CHwpFrameSpin.XFrameSpin* self, int index, uint value) {
        return 0;
    }

    internal static unsafe int SpinSetIndex(CHwpFrameSpin.XFrameSpin* self, int index) {
        return 0;
    }

    internal static unsafe int SpinGetCount(CHwpFrameSpin.XFrameSpin* self) {
        return 0;
    }

    internal static unsafe uint SpinGetFlags(CHwpFrameSpin.XFrameSpin* self, int index) {
        return 0u;
    }

    internal static unsafe int SpinSetFlagsValue(CHwpFrameSpin.XFrameSpin* self, int index, uint flags) {
        return 0;
    }

    internal static unsafe int SpinEnableFlag(CHwpFrameSpin.XFrameSpin* self) {
        return 0;
    }

    internal static unsafe int SpinGetEnabled(CHwpFrameSpin.XFrameSpin* self) {
        return 0;
    }

    internal static unsafe int SpinGetVisible(CHwpFrameSpin.XFrameSpin* self) {
        return 0;
    }

    /// <summary>
    /// One of only two spin getters that reach the owner. The selected index comes from the native
    /// spin object, not from a fixed value.
    /// </summary>
    internal static unsafe int GetSpinSelectedIndex(CHwpFrameSpin.XFrameSpin* self) {
        return GetSpinSelectedIndexNative(*(CHwpFrameSpin**)((byte*)self + 4));
    }

    /// <summary>
    /// Returns whatever text pointer the native spin object provides.
    /// </summary>
    internal static unsafe ushort* GetSpinText(CHwpFrameSpin.XFrameSpin* self) {
        return GetSpinTextNative(*(CHwpFrameSpin**)((byte*)self + 4));
    }
}
