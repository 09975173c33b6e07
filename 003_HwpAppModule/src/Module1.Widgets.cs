/*
 * Bridge functions that get a pointer to a native combo spin, spin or image-list picker object and
 * forward to its managed widget. Each reads the widget handle stored at +36, checks it with
 * GetSpinCombo where it applies, and calls the widget from ResolveSpinCombo or GetListWidget. With
 * no widget, getters return a default (-1, 0, the value unchanged or null text) and setters do
 * nothing. Text getters pass their result through KeepText.
 */
using System;
using HncBaseModule;

// The combo spin, spin and image-list bridges' own work on their widgets. A combo spin or spin keeps the
// text it last handed to the engine at +40.
internal unsafe partial class Module1
{
    /// <summary>
    /// Returns -1 when no combo is attached; otherwise the item data is stored at the index
    /// InsertItem actually returned, which is also what the caller gets back.
    /// </summary>
    internal static int InsertItem2(CHwpFrameComboSpin* i, int nIndex, ushort* text, uint data, int option)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) == null)
        {
            return -1;
        }
        int index = ResolveSpinCombo(combo).InsertItem(nIndex, MarshalUtil.ToNetString(text));
        ResolveSpinCombo(combo).SetItemData(index, data);
        return index;
    }

    internal static int AddItem2(CHwpFrameComboSpin* i, ushort* text)
    {
        return InsertItem2(i, -1, text, 0u, 0);
    }

    internal static ushort* GetUnitText2(CHwpFrameComboSpin* i)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        return KeepText((int*)((byte*)i + 40), GetSpinCombo(combo) != null ? ResolveSpinCombo(combo).UnitText : null);
    }

    internal static void SetUnitText2(CHwpFrameComboSpin* i, ushort* text)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) != null)
        {
            // A null pointer clears the unit text instead of being converted.
            ResolveSpinCombo(combo).UnitText = text == null ? null : MarshalUtil.ToNetString(text);
        }
    }

    internal static void SetUnitCode(CHwpFrameComboSpin* i, int nUnit)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        if (GetSpinCombo(combo) != null)
        {
            ResolveSpinCombo(combo).Unit = nUnit;
        }
    }

    internal static int GetPrecision(CHwpFrameComboSpin* i)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        return GetSpinCombo(combo) != null ? ResolveSpinCombo(combo).Precision : 0;
    }

    // A value in the engine's units, in the combo's unit.
    internal static double ConvertUnit(CHwpFrameComboSpin* i, double value)
    {
        NativeCountHandle* combo = (NativeCountHandle*)((byte*)i + 36);
        // A missing combo or a zero BaseUnit returns the value as is, so there is no division by
        // zero; e.g. 7200 with BaseUnit 100 gives 72.
        if (GetSpinCombo(combo) == null || ResolveSpinCombo(combo).BaseUnit == 0d)
        {
            return value;
        }
        return value / ResolveSpinCombo(combo).BaseUnit;
    }

    internal static int GetSpinSelectedIndexNative(CHwpFrameSpin* i)
    {
        NativeCountHandle* spin = (NativeCountHandle*)((byte*)i + 36);
        return GetSpinCombo(spin) != null ? ResolveSpinCombo(spin).SelectedIndex : -1;
    }

    internal static ushort* GetSpinTextNative(CHwpFrameSpin* i)
    {
        NativeCountHandle* spin = (NativeCountHandle*)((byte*)i + 36);
        string text = null;
        if (GetSpinCombo(spin) != null)
        {
            text = ResolveSpinCombo(spin).GetItemText(ResolveSpinCombo(spin).SelectedIndex);
        }
        // KeepText runs even with no spin, so the slot at +40 is still replaced, with
        // NewString(null).
        return KeepText((int*)((byte*)i + 40), text);
    }

    // The list shows the items rangeStart..rangeEnd; index is selected when it lies among them.
    internal static void SetImageListPickerRangeNative(CHwpFrameImageListPicker* i, int index, uint rangeStart, uint rangeEnd)
    {
        Hnc.Controls.Widgets.List list = GetListWidget((NativeAttachOps*)((byte*)i + 36));
        // The comparison is unsigned, so a negative index falls outside the range unless rangeEnd
        // reaches uint.MaxValue; e.g. index 7 with range 5..9 selects row 2.
        if ((uint)index >= rangeStart && (uint)index <= rangeEnd)
        {
            list.SelectedIndex = index - (int)rangeStart;
        }
        else
        {
            list.SelectedIndex = -1;
        }
    }

    private static ushort* KeepText(int* slot, string text)
    {
        // The slot holds the pointer as a 32-bit int, and the previous one is given to delete
        // before it is overwritten, so a returned text stays in the slot only until the next call
        // on the same object.
        delete(*slot);
        *slot = NewString(text);
        return (ushort*)*slot;
    }
}
