/*
 * Static bridge routines that native code calls to reach managed objects and to run container code
 * by hand. Most of them take a pointer to a four-byte slot that holds a GCHandle as a 32-bit
 * integer, rebuild the handle with GCHandle.FromIntPtr, and then read, copy or free its target. A
 * copy routine allocates a second GCHandle to the same target, so every copy must be freed on its
 * own, and each free routine zeroes its slot afterwards. Combo-spin calls go from the
 * XFrameComboSpin struct, through the owner pointer at offset 4, to the SpinCombo handle at offset
 * 36.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using std;

internal unsafe partial class Module1
{
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeFontNameComboHandle(NativeBufferHandle* i)
    {
        // Frees the GCHandle stored in the slot and writes 0 back, so the slot no longer names a
        // handle; every Free routine below follows this pattern.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        handle.Free();
        *(int*)i = 0;
    }

    [SecuritySafeCritical]
    internal static Hnc.Office.Controls.Widgets.FontNameCombo GetFontNameCombo(NativeBufferHandle* i)
    {
        // Casting the target gives null when the target is null and throws InvalidCastException
        // when the target is not a FontNameCombo.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        return (Hnc.Office.Controls.Widgets.FontNameCombo)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeDataHandle(DataRef* i)
    {
        // Frees the data handle; DataRef.DestroyValue reaches this routine.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        handle.Free();
        *(int*)i = 0;
    }

    [SecuritySafeCritical]
    internal static Hnc.Controls.Data GetData(DataRef* i)
    {
        // Same lookup as ReadData further down: both return the handle's target cast to
        // Hnc.Controls.Data.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        return (Hnc.Controls.Data)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeTextableHandle(TextableRef* i)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        handle.Free();
        *(int*)i = 0;
    }

    [SecuritySafeCritical]
    internal static Hnc.Controls.Widgets.ITextable GetTextable(TextableRef* i)
    {
        // Returns the target as an ITextable; any object that implements the interface passes the
        // cast.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        return (Hnc.Controls.Widgets.ITextable)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeStringHandle(StringRef* i)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        handle.Free();
        *(int*)i = 0;
    }

    [SecuritySafeCritical]
    internal static string GetString(StringRef* i)
    {
        // Returns the stored string, or null when the handle's target is null.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        return (string)handle.Target;
    }

    // CHwpFrameComboSpin::XFrameComboSpin forwards to the owning combo spin.
    internal static uint AddRefComboSpin(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return ReleaseComRef(*(CHncComObject**)((byte*)i + 4));
    }

    internal static uint ReleaseComboSpin(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return GetComRefCount(*(CHncComObject**)((byte*)i + 4));
    }

    internal static int QueryComboInterface(CHwpFrameComboSpin.XFrameComboSpin* i, _GUID* iid, void** ppvObj)
    {
        // Offset 4 of the XFrameComboSpin struct holds the owning object, and the interface query
        // is passed to it as a CHncComObject.
        return (int)QueryComInterface(*(CHncComObject**)((byte*)i + 4), iid, ppvObj);
    }

    internal static int GetComboItemCount(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        // The forwarders that use the combo read the same offset-4 pointer as a CHwpFrameComboSpin
        // and call the matching routine with their arguments unchanged.
        return GetItemsCount(*(CHwpFrameComboSpin**)((byte*)i + 4));
    }

    internal static int GetComboSelectedIndex(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return GetSelectedIndex(*(CHwpFrameComboSpin**)((byte*)i + 4));
    }

    internal static int SetComboSelectedIndex(CHwpFrameComboSpin.XFrameComboSpin* i, int nSelect)
    {
        return SetSelectedIndex(*(CHwpFrameComboSpin**)((byte*)i + 4), nSelect);
    }

    internal static void ClearComboItems(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        ClearItems2(*(CHwpFrameComboSpin**)((byte*)i + 4));
    }

    internal static int InsertComboItem(CHwpFrameComboSpin.XFrameComboSpin* i, int nIndex, ushort* text, uint data, int option)
    {
        // Index, text, item data and option pass through to InsertItem2 unchanged.
        return InsertItem2(*(CHwpFrameComboSpin**)((byte*)i + 4), nIndex, text, data, option);
    }

    internal static int AddComboItem(CHwpFrameComboSpin.XFrameComboSpin* i, ushort* text)
    {
        return AddItem2(*(CHwpFrameComboSpin**)((byte*)i + 4), text);
    }

    internal static int RemoveComboItemAt(CHwpFrameComboSpin.XFrameComboSpin* i, uint nIndex)
    {
        // nIndex arrives as a uint, and RemoveItemAt2 casts it to int for the combo.
        return RemoveItemAt2(*(CHwpFrameComboSpin**)((byte*)i + 4), nIndex);
    }

    internal static int FindComboItemIndex(CHwpFrameComboSpin.XFrameComboSpin* i, int nStart, ushort* text, int option)
    {
        return -1;
    }

    internal static int SetComboItemText(CHwpFrameComboSpin.XFrameComboSpin* i, int nIndex, ushort* text)
    {
        return 0;
    }

    internal static int SetComboItemData(CHwpFrameComboSpin.XFrameComboSpin* i, int nIndex, uint data)
    {
        return 0;
    }

    internal static int SetComboFocusIndex(CHwpFrameComboSpin.XFrameComboSpin* i, int nIndex)
    {
        return 0;
    }

    internal static int ResetComboState(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return 0;
    }

    internal static uint GetComboItemData(CHwpFrameComboSpin.XFrameComboSpin* i, int nIndex)
    {
        // Gives 0 when no combo is attached or the combo has no items; see GetItemData2.
        return GetItemData2(*(CHwpFrameComboSpin**)((byte*)i + 4), nIndex);
    }

    internal static int SetComboItemDataAt(CHwpFrameComboSpin.XFrameComboSpin* i, int nIndex, uint dwItemData)
    {
        return SetItemData2(*(CHwpFrameComboSpin**)((byte*)i + 4), nIndex, dwItemData);
    }

    internal static int IsComboDropDownOpen(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return IsDropDownOpen(*(CHwpFrameComboSpin**)((byte*)i + 4));
    }

    internal static int ShowComboDropDown(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return 0;
    }

    internal static int HideComboDropDown(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return 0;
    }

    internal static int IsComboEnabled(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return IsEnabled(*(CHwpFrameComboSpin**)((byte*)i + 4));
    }

    internal static ushort* GetComboUnitText(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return GetUnitText2(*(CHwpFrameComboSpin**)((byte*)i + 4));
    }

    internal static void SetComboUnit(CHwpFrameComboSpin.XFrameComboSpin* i, int bOn)
    {
        SetEnabled(*(CHwpFrameComboSpin**)((byte*)i + 4), bOn);
    }

    internal static void SetComboAlignment(CHwpFrameComboSpin.XFrameComboSpin* i, int alignment)
    {
    }

    internal static void SetComboUnitText(CHwpFrameComboSpin.XFrameComboSpin* i, ushort* text)
    {
        SetUnitText2(*(CHwpFrameComboSpin**)((byte*)i + 4), text);
    }

    internal static double GetComboBaseUnit(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return GetBaseUnit(*(CHwpFrameComboSpin**)((byte*)i + 4));
    }

    internal static void SetComboBaseUnit(CHwpFrameComboSpin.XFrameComboSpin* i, double dpi)
    {
        // dpi becomes the combo's BaseUnit.
        SetBaseUnit(*(CHwpFrameComboSpin**)((byte*)i + 4), dpi);
    }

    internal static void SetComboStyle(CHwpFrameComboSpin.XFrameComboSpin* i, int style)
    {
    }

    internal static void ConfigureComboUnit(CHwpFrameComboSpin.XFrameComboSpin* i, int nUnit, int nPrecision, int nOption)
    {
        // Both option bits and the unit code are handled in ConfigureUnit below.
        ConfigureUnit(*(CHwpFrameComboSpin**)((byte*)i + 4), nUnit, nPrecision, nOption);
    }

    internal static void SetComboTooltip(CHwpFrameComboSpin.XFrameComboSpin* i, ushort* text)
    {
    }

    internal static void SetComboRange(CHwpFrameComboSpin.XFrameComboSpin* i, int nLower, int nUpper)
    {
        // The bounds become the combo's Min and Max; see SetRange.
        SetRange(*(CHwpFrameComboSpin**)((byte*)i + 4), nLower, nUpper);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsComboReadOnly(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return false;
    }

    internal static int GetComboCurrentValue(CHwpFrameComboSpin.XFrameComboSpin* i, double* value)
    {
        // Writes the current value through value and returns 1; see GetCurrentValue.
        return GetCurrentValue(*(CHwpFrameComboSpin**)((byte*)i + 4), value);
    }

    internal static double ConvertComboUnit(CHwpFrameComboSpin.XFrameComboSpin* i, double value)
    {
        return ConvertUnit(*(CHwpFrameComboSpin**)((byte*)i + 4), value);
    }

    internal static void SetComboMode(CHwpFrameComboSpin.XFrameComboSpin* i, int mode)
    {
    }

    internal static int GetComboMode(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return 0;
    }

    internal static void SetComboFlags(CHwpFrameComboSpin.XFrameComboSpin* i, int flags)
    {
    }

    internal static void SetComboUnitCode(CHwpFrameComboSpin.XFrameComboSpin* i, int nUnit)
    {
        SetUnitCode(*(CHwpFrameComboSpin**)((byte*)i + 4), nUnit);
    }

    internal static int GetComboPrecision(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        return GetPrecision(*(CHwpFrameComboSpin**)((byte*)i + 4));
    }

    internal static void SetComboIncrement(CHwpFrameComboSpin.XFrameComboSpin* i, int nAccel)
    {
        SetIncrement(*(CHwpFrameComboSpin**)((byte*)i + 4), nAccel);
    }

    internal static ushort* GetComboSuffixText(CHwpFrameComboSpin.XFrameComboSpin* i)
    {
        // Returns the same unit text that GetComboUnitText returns.
        return GetUnitText2(*(CHwpFrameComboSpin**)((byte*)i + 4));
    }

    internal static int TrySetComboUnitText(CHwpFrameComboSpin.XFrameComboSpin* i, ushort* text)
    {
        // Sets the unit text and reports 1, because no failure is detected here.
        SetUnitText2(*(CHwpFrameComboSpin**)((byte*)i + 4), text);
        return 1;
    }

    internal static void SetComboDisplayOptions(CHwpFrameComboSpin.XFrameComboSpin* i, int a, int b, int c)
    {
    }

    // CHwpFrameComboSpin keeps a handle to the managed spin combo at offset 36.
    internal static int GetItemsCount(CHwpFrameComboSpin* i)
    {
        // Each routine below reads the SpinCombo handle at offset 36 and does nothing, or returns
        // 0, when the handle's target is null.
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        // GetSpinCombo and ResolveSpinCombo do the same lookup: the first serves as the null test
        // and the second as the object to act on.
        if (GetSpinCombo(combo) != null)
        {
            return ResolveSpinCombo(combo).ItemsCount;
        }
        return 0;
    }

    internal static int GetSelectedIndex(CHwpFrameComboSpin* i)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) != null)
        {
            return ResolveSpinCombo(combo).SelectedIndex;
        }
        return 0;
    }

    internal static int SetSelectedIndex(CHwpFrameComboSpin* i, int nSelect)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) != null)
        {
            ResolveSpinCombo(combo).SelectedIndex = nSelect;
            // Returns the index that was requested, not a value read back from the combo.
            return nSelect;
        }
        return 0;
    }

    internal static void ClearItems2(CHwpFrameComboSpin* i)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) != null)
        {
            ResolveSpinCombo(combo).ClearItems();
        }
    }

    internal static int RemoveItemAt2(CHwpFrameComboSpin* i, uint nIndex)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) == null)
        {
            return 0;
        }
        ResolveSpinCombo(combo).RemoveItemAt((int)nIndex);
        // Returns the item count after the removal: with 5 items, removing one gives 4.
        return ResolveSpinCombo(combo).ItemsCount;
    }

    internal static uint GetItemData2(CHwpFrameComboSpin* i, int nIndex)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) == null)
        {
            return 0u;
        }
        // For an empty combo, 0 is returned before GetItemData runs; in every other case nIndex
        // goes to the combo unchecked.
        if (ResolveSpinCombo(combo).ItemsCount == 0)
        {
            return 0u;
        }
        // The item data is cast to uint for native callers.
        return (uint)ResolveSpinCombo(combo).GetItemData(nIndex);
    }

    internal static int SetItemData2(CHwpFrameComboSpin* i, int nIndex, uint dwItemData)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) == null)
        {
            return 0;
        }
        ResolveSpinCombo(combo).SetItemData(nIndex, dwItemData);
        // Returns the index it was given once the data is set; without a combo it returns 0, which
        // is also a valid index.
        return nIndex;
    }

    internal static int IsDropDownOpen(CHwpFrameComboSpin* i)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) != null)
        {
            // Maps the bool to 1 or 0 for native callers.
            return ResolveSpinCombo(combo).IsDropDownOpen ? 1 : 0;
        }
        return 0;
    }

    internal static void SetEnabled(CHwpFrameComboSpin* i, int bOn)
    {
        // Only bOn equal to 1 enables the combo; any other value, such as 2, disables it. The
        // SpinCombo is cast to View so that IsEnabled can be set.
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) != null)
        {
            ((Hnc.Controls.Views.View)ResolveSpinCombo(combo)).IsEnabled = bOn == 1;
        }
    }

    internal static int IsEnabled(CHwpFrameComboSpin* i)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) != null)
        {
            return ((Hnc.Controls.Views.View)ResolveSpinCombo(combo)).IsEnabled ? 1 : 0;
        }
        return 0;
    }

    internal static double GetBaseUnit(CHwpFrameComboSpin* i)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) != null)
        {
            // 0.0 means that no combo is attached.
            return ResolveSpinCombo(combo).BaseUnit;
        }
        return 0d;
    }

    internal static void SetBaseUnit(CHwpFrameComboSpin* i, double dpi)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) != null)
        {
            ResolveSpinCombo(combo).BaseUnit = dpi;
        }
    }

    internal static void ConfigureUnit(CHwpFrameComboSpin* i, int nUnit, int nPrecision, int nOption)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        // Bit 1 of nOption selects a popup point unit and bit 2 a fixed unit. Bit 1 is tested
        // first, so nOption 3 takes the popup branch, and nOption 0 changes neither flag.
        if (GetSpinCombo(combo) != null && (nOption & 1) != 0)
        {
            ResolveSpinCombo(combo).IsFixedUnit = false;
            ResolveSpinCombo(combo).IsPopupUnitPoint = true;
        }
        else if (GetSpinCombo(combo) != null && (nOption & 2) != 0)
        {
            ResolveSpinCombo(combo).IsFixedUnit = true;
            ResolveSpinCombo(combo).IsPopupUnitPoint = false;
        }
        // The unit code is passed on even when no combo is attached.
        SetUnitCode(i, nUnit);
        if (GetSpinCombo(combo) != null)
        {
            // Precision is applied last, after the unit code.
            ResolveSpinCombo(combo).Precision = nPrecision;
        }
    }

    internal static void SetRange(CHwpFrameComboSpin* i, int nLower, int nUpper)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) != null)
        {
            // The bounds are stored as given, lower bound first.
            ResolveSpinCombo(combo).Min = nLower;
            ResolveSpinCombo(combo).Max = nUpper;
        }
    }

    internal static int GetCurrentValue(CHwpFrameComboSpin* i, double* value)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        // Without a combo, the caller's value is left as it was, and 1 is still returned.
        if (GetSpinCombo(combo) != null)
        {
            *value = ResolveSpinCombo(combo).Cur;
        }
        return 1;
    }

    internal static void SetIncrement(CHwpFrameComboSpin* i, int nAccel)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) != null)
        {
            // nAccel becomes the combo's Increase step.
            ResolveSpinCombo(combo).Increase = nAccel;
        }
    }

    internal static NativeCountHandle* CopySpinComboHandle(NativeCountHandle* i, NativeCountHandle* source)
    {
        // Allocates a new GCHandle to the source's target instead of copying the integer, so
        // source and copy are freed independently and freeing one leaves the other valid.
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        *(int*)i = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target)).ToInt32();
        return i;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeSpinComboHandle(NativeCountHandle* i)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        handle.Free();
        *(int*)i = 0;
    }

    [SecuritySafeCritical]
    internal static Hnc.Controls.Widgets.SpinCombo GetSpinCombo(NativeCountHandle* i)
    {
        // A null target gives null, which the combo routines above treat as no combo attached.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        return (Hnc.Controls.Widgets.SpinCombo)handle.Target;
    }

    [SecuritySafeCritical]
    internal static Hnc.Controls.Widgets.SpinCombo ResolveSpinCombo(NativeCountHandle* i)
    {
        // Same lookup as GetSpinCombo.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        return (Hnc.Controls.Widgets.SpinCombo)handle.Target;
    }

    [SecuritySafeCritical]
    internal static Hnc.Controls.Data ReadData(DataRef* i)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        return (Hnc.Controls.Data)handle.Target;
    }

    internal static void DeleteTreeNode(std.TreeNodeRef* i)
    {
        // The slot holds a node pointer; only the node it points to is freed, not the slot itself.
        delete(*(void**)i);
    }

    /// <summary>
    /// Stores the node pointer in the iterator's first field; _Plist is not recorded.
    /// </summary>
    internal static ListIterator* InitListIterator(ListIterator* i, TreeNode* _Pnode, TreeList* _Plist)
    {
        *(TreeNode**)i = _Pnode;
        return i;
    }

    // Frees a subtree: recurses right, walks left, until the nil sentinel.
    internal static void ClearTreeNodes(std.TreeHolder* i, TreeNode* _Rootnode)
    {
        TreeNode* node = _Rootnode;
        // A nonzero byte at offset 13 marks the nil sentinel, which ends both the loop and the
        // recursion and is never freed.
        while (*((sbyte*)node + 13) == 0)
        {
            // The subtree at offset 8 is cleared before this node is freed, and the pointer at
            // offset 0 is saved before delete, because the node's memory is gone afterwards.
            ClearTreeNodes(i, *(TreeNode**)((byte*)node + 8));
            TreeNode* next = *(TreeNode**)node;
            delete((void*)node);
            node = next;
        }
    }

    internal static void InitForeignIterator(ForeignIterator* i, TreeNode** _Ptr)
    {
    }

    internal static TreeNode* AllocTreeNodes(uint _Count, TreeNode* hint)
    {
        void* block = null;
        // A count of 0 returns null without touching the error state.
        if (_Count != 0u)
        {
            // Nodes are 24 bytes each: 178956970 × 24 = 4294967280 still fits in a uint, while
            // 178956971 × 24 would wrap past 4294967295, so larger counts are refused. Both a
            // refused count and a failed Allocate clear the pending error and return null.
            if (_Count > 178956970u || (block = Allocate(_Count * 24u)) == null)
            {
                ClearPendingError();
                return null;
            }
        }
        return (TreeNode*)block;
    }

    // CHwpFrameCompMgrSite forwards to the managed site client held at offset 4.
    internal static CHwpFrameCompView* GetLeftView(CHwpFrameCompMgrSite* i)
    {
        // The site client must return a view, because GetNative is called on the result directly;
        // the native pointer is then cast to CHwpFrameCompView.
        return (CHwpFrameCompView*)GetCompMgrSite((NativeLockHandle*)((byte*)i + 4)).OnGetLeftView().GetNative();
    }

    internal static CHwpFrameCompView* GetRightView(CHwpFrameCompMgrSite* i)
    {
        return (CHwpFrameCompView*)GetCompMgrSite((NativeLockHandle*)((byte*)i + 4)).OnGetRightView().GetNative();
    }

    internal static CHwpFrameCompView* GetMergeView(CHwpFrameCompMgrSite* i)
    {
        return (CHwpFrameCompView*)GetCompMgrSite((NativeLockHandle*)((byte*)i + 4)).OnGetMergeView().GetNative();
    }

    internal static void SetSplitMode(CHwpFrameCompMgrSite* i, int mode)
    {
        GetCompMgrSite((NativeLockHandle*)((byte*)i + 4)).OnChangeSplitMode(mode);
    }

    internal static void UpdateTitle(CHwpFrameCompMgrSite* i, ushort* title, int type)
    {
        // The native title is converted to a .NET string before the client is called.
        GetCompMgrSite((NativeLockHandle*)((byte*)i + 4)).OnUpdateTitle(HncBaseModule.MarshalUtil.ToNetString(title), type);
    }

    internal static void DoSameAlignment(CHwpFrameCompMgrSite* i)
    {
        GetCompMgrSite((NativeLockHandle*)((byte*)i + 4)).OnDoSameAlignment();
    }

    internal static void SetSyncScroll(CHwpFrameCompMgrSite* i, int bSet)
    {
        // Only the value 1 counts as true; SetViewStyle and SetActiveView apply the same test.
        GetCompMgrSite((NativeLockHandle*)((byte*)i + 4)).OnSetSyncScroll(bSet == 1);
    }

    internal static void SetViewStyle(CHwpFrameCompMgrSite* i, int bSplitView)
    {
        GetCompMgrSite((NativeLockHandle*)((byte*)i + 4)).OnSetViewStyle(bSplitView == 1);
    }

    internal static void SetActiveView(CHwpFrameCompMgrSite* i, int bMergeView)
    {
        GetCompMgrSite((NativeLockHandle*)((byte*)i + 4)).OnSetActiveView(bMergeView == 1);
    }

    // Appends a 24-byte string element; an element taken from the vector itself is re-read after growing.
    internal static void InsertVectorElement(VectorBase* i, NativeVectorBuffer* _Val)
    {
        // The vector keeps its first element at offset 0, the end of the used elements at offset 4
        // and the end of its storage at offset 8.
        byte* first = *(byte**)i;
        byte* last = *(byte**)((byte*)i + 4);
        // Checks whether _Val points into the used range from first up to, but not including,
        // last.
        bool inside = (byte*)_Val < last && first <= (byte*)_Val;
        // The position is kept as an index so the source can be found again after the storage
        // changes. With first at 0x1000 and _Val at 0x1030 the index is 2, and if first becomes
        // 0x2000 the source becomes 0x2030.
        long index = inside ? ((byte*)_Val - first) / 24 : 0;
        // The storage is full when last equals the end of storage, and only then is room for one
        // more element reserved.
        if (last == *(byte**)((byte*)i + 8))
        {
            ReserveVector(i, 1u);
        }
        // After the reserve call the element address is rebuilt from the index and the re-read
        // first pointer; outside values are used as given.
        NativeVectorBuffer* source = inside ? (NativeVectorBuffer*)(*(byte**)i + index * 24) : _Val;
        // The new element is built in place at the current end of the used range.
        NativeVectorBuffer* dest = *(NativeVectorBuffer**)((byte*)i + 4);
        bool constructed = false;
        try
        {
            // Size at offset 16 and capacity at offset 20 are zeroed, so the slot holds an empty
            // string before the value is moved in.
            if (dest != null)
            {
                *(int*)((byte*)dest + 16) = 0;
                *(int*)((byte*)dest + 20) = 0;
                TidyVectorString(dest, false, 0u);
                MoveVectorElement(dest, source);
            }
            // Set even when dest is null, so the finally block acts only when construction throws.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)dest, (void*)dest);
            }
        }
        *(byte**)((byte*)i + 4) = *(byte**)((byte*)i + 4) + 24;
    }

    /// <summary>
    /// Creates a GCHandle with a null target. The HwpFrameCompMgrCli constructor then sets its
    /// Target to the managed site client, and FreeSiteHandle frees it.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static NativeLockHandle* AllocSiteHandle(NativeLockHandle* i)
    {
        *(int*)i = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
        return i;
    }

    internal static NativeLockHandle* CopySiteHandle(NativeLockHandle* i, NativeLockHandle* source)
    {
        // Follows the same copy rule as CopySpinComboHandle: a second, independent handle to the
        // same site.
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        *(int*)i = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target)).ToInt32();
        return i;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeSiteHandle(NativeLockHandle* i)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        handle.Free();
        *(int*)i = 0;
    }

    [SecuritySafeCritical]
    internal static HwpAppModule.IHwpFrameCompMgrSiteCli GetCompMgrSite(NativeLockHandle* i)
    {
        // Returns the compare site client; ResolveCompMgrSite does the same lookup.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        return (HwpAppModule.IHwpFrameCompMgrSiteCli)handle.Target;
    }

    internal static void DestroyVectorRange(VectorBase* i, NativeVectorBuffer* _First, NativeVectorBuffer* _Last)
    {
        // Tidies each 24-byte element from _First up to, but not including, _Last, and equal
        // pointers give an empty range. The vector's storage itself is not freed here.
        for (NativeVectorBuffer* item = _First; item != _Last; item = (NativeVectorBuffer*)((byte*)item + 24))
        {
            TidyVectorString(item, true, 0u);
        }
    }

    [SecuritySafeCritical]
    internal static HwpAppModule.IHwpFrameCompMgrSiteCli ResolveCompMgrSite(NativeLockHandle* i)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        return (HwpAppModule.IHwpFrameCompMgrSiteCli)handle.Target;
    }

    // Short strings (capacity below 8) live inline and are copied; longer ones hand over their buffer.
    internal static void MoveVectorElement(NativeVectorBuffer* i, NativeVectorBuffer* _Right)
    {
        // The capacity is read at offset 20 and the size at offset 16; a capacity of 7 or less
        // means the characters are stored inside the element.
        if (*(uint*)((byte*)_Right + 20) < 8u)
        {
            // The size plus the terminator, counted in 2-byte characters: size 3 copies 4
            // characters, which is 8 bytes.
            uint count = *(uint*)((byte*)_Right + 16) + 1;
            if (count != 0u)
            {
                memmove((void*)i, (void*)_Right, count << 1);
            }
        }
        else
        {
            // A long string's buffer pointer moves to i and is nulled in _Right, so only i refers
            // to the buffer.
            if (i != null)
            {
                *(void**)i = *(void**)_Right;
            }
            *(void**)_Right = null;
        }
        *(int*)((byte*)i + 16) = *(int*)((byte*)_Right + 16);
        *(int*)((byte*)i + 20) = *(int*)((byte*)_Right + 20);
        // _Right is tidied only after its size and capacity have been copied to i.
        TidyVectorString(_Right, false, 0u);
    }

    internal static void DestroyVectorElement(NativeVectorBuffer* i)
    {
        // Tidies with true, the same call that DestroyVectorRange makes for each element.
        TidyVectorString(i, true, 0u);
    }

    internal static NativeVectorBuffer* AssignVectorString(NativeVectorBuffer* i, ushort* _Ptr)
    {
        *(int*)((byte*)i + 16) = 0;
        *(int*)((byte*)i + 20) = 0;
        // Size and capacity are zeroed before tidying, so i starts as an empty string.
        TidyVectorString(i, false, 0u);
        uint length = 0u;
        // Counts 2-byte characters up to the 0 terminator, which is not included: "ab" gives a
        // length of 2.
        while (_Ptr[length] != 0)
        {
            length++;
        }
        AssignVectorChars(i, _Ptr, length);
        return i;
    }

    internal static NativeAssignmentOps* CopyNodeHandle(NativeAssignmentOps* i, NativeAssignmentOps* source)
    {
        // Copying creates a second, independent GCHandle to the same target.
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        *(int*)i = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target)).ToInt32();
        return i;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeNodeHandle(NativeAssignmentOps* i)
    {
        // Frees the node handle and zeroes the slot.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        handle.Free();
        *(int*)i = 0;
    }

    internal static void ReleaseParam(CHncParam* i)
    {
        // Resets the parameter through ResetParam, treating the CHncParam as a tagHNCPARAM.
        ResetParam((tagHNCPARAM*)i);
    }

    // CHwpFrameManagerUISite forwards to the managed site client held at offset 4.
    internal static void ExitFrameManager(HwpAppModule.CHwpFrameManagerUISite* i)
    {
        // The frame-manager site keeps its client handle at offset 4, and each call below is
        // skipped when the handle's target is null.
        FrameManagerRef* site = (FrameManagerRef*)((byte*)i + 4);
        if (GetFrameManagerUISite(site) != null)
        {
            ResolveFrameManagerUISite(site).OnExit();
        }
    }

    internal static CHwpMainFrame* CreateFrame(HwpAppModule.CHwpFrameManagerUISite* i)
    {
        FrameManagerRef* site = (FrameManagerRef*)((byte*)i + 4);
        if (GetFrameManagerUISite(site) != null)
        {
            HwpAppModule.HwpFrameProxy frame = ResolveFrameManagerUISite(site).OnCreateFrame();
            // Null is returned when there is no client or the client creates no frame; otherwise
            // the new frame's native main frame is returned.
            if (frame != null)
            {
                return frame.GetNative();
            }
        }
        return null;
    }

    internal static void EnableAllWindows(HwpAppModule.CHwpFrameManagerUISite* i, [MarshalAs(UnmanagedType.U1)] bool enable)
    {
        FrameManagerRef* site = (FrameManagerRef*)((byte*)i + 4);
        if (GetFrameManagerUISite(site) != null)
        {
            // enable arrives as a one-byte bool, as set by the U1 marshaling.
            ResolveFrameManagerUISite(site).OnEnableAllWindows(enable);
        }
    }

    [SecuritySafeCritical]
    internal static HwpAppModule.IHwpFrameManagerUISiteCli GetFrameManagerUISite(FrameManagerRef* i)
    {
        // GetFrameManagerUISite tests whether a client exists, and ResolveFrameManagerUISite does
        // the same lookup to call it.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        return (HwpAppModule.IHwpFrameManagerUISiteCli)handle.Target;
    }

    [SecuritySafeCritical]
    internal static HwpAppModule.IHwpFrameManagerUISiteCli ResolveFrameManagerUISite(FrameManagerRef* i)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        return (HwpAppModule.IHwpFrameManagerUISiteCli)handle.Target;
    }

    // E_NOINTERFACE
    internal static int QueryUIObjectInterface(CHwpFrameUIObject* i, _GUID* iid, void** ppObj)
    {
        *ppObj = null;
        // Every iid is refused, and *ppObj has already been set to null, so the caller holds no
        // pointer.
        return -2147467262;
    }

    /// <summary>
    /// No reference count is kept: AddRef and Release both return 1 and free nothing.
    /// </summary>
    internal static uint AddRefUIObject(CHwpFrameUIObject* i)
    {
        return 1u;
    }

    internal static uint ReleaseUIObject(CHwpFrameUIObject* i)
    {
        return 1u;
    }

    /// <summary>
    /// Offset 4 holds a one-byte flag that is true only when bOn is exactly 1; GetUIObjectEnabled
    /// reads the same byte back as 0 or 1.
    /// </summary>
    internal static void SetUIObjectChecked(CHwpFrameUIObject* i, int bOn)
    {
        *(bool*)((byte*)i + 4) = bOn == 1;
    }

    /// <summary>
    /// Offset 8 holds the check state as given.
    /// </summary>
    internal static void SetUIObjectCheckState(CHwpFrameUIObject* i, int nCheck)
    {
        *(int*)((byte*)i + 8) = nCheck;
    }

    internal static void SetUIObjectText(CHwpFrameUIObject* i, ushort* szText)
    {
        // Offset 12 holds a CHncStringW, which is assigned from the native text.
        AssignString((CHncStringW*)((byte*)i + 12), szText);
    }

    internal static IUnknown* GetUIObjectContext(CHwpFrameUIObject* i)
    {
        // Returns the context pointer at offset 16, written by SetUIObjectContext, without an
        // AddRef.
        return *(IUnknown**)((byte*)i + 16);
    }

    internal static int GetUIObjectStatus(CHwpFrameUIObject* i)
    {
        return 0;
    }

    internal static int GetUIObjectEnabled(CHwpFrameUIObject* i)
    {
        return *((byte*)i + 4);
    }

    internal static ushort* GetUIObjectText(CHwpFrameUIObject* i)
    {
        // Reads the pointer at offset 12, where the CHncStringW assigned by SetUIObjectText
        // begins.
        return *(ushort**)((byte*)i + 12);
    }

    /// <summary>
    /// The pointer is stored as given; no AddRef or Release is made here, either on it or on the
    /// pointer it replaces.
    /// </summary>
    internal static void SetUIObjectContext(CHwpFrameUIObject* i, IUnknown* lpUpdateUICtx)
    {
        *(IUnknown**)((byte*)i + 16) = lpUpdateUICtx;
    }

    internal static void ClearEaNode(EaNode* i)
    {
        // Passes the node to FreeContainerBuffer.
        FreeContainerBuffer(i);
    }

    internal static NativeSwapOps* CopyHandleRef(NativeSwapOps* i, NativeSwapOps* source)
    {
        // Copying creates an independent second GCHandle to the same target, as in
        // CopySpinComboHandle.
        GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
        *(int*)i = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target)).ToInt32();
        return i;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeHandleRef(NativeSwapOps* i)
    {
        // Frees the handle and zeroes the slot.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)i));
        handle.Free();
        *(int*)i = 0;
    }
}
