/*
 * Gives managed callers access to the frame's native UI helper. Nearly every method fetches the
 * helper from the stored frame with Module1.GetFrameUIHelper, returns a fixed fallback when none
 * exists, and otherwise forwards its arguments to one native call. The fallback varies: counts
 * mostly give 0, indexes give -1 or 0, flags give false, and ColorMapping gives back its input.
 * The gradient style and brush type getters instead read items from parameter sets returned by
 * GetBrushSet or GetTextBrushSet. Dispose only drops the frame reference.
 */
using System;
using System.Windows;

using global::System.Runtime.InteropServices;
using global::System.Runtime.ExceptionServices;
namespace HwpAppModule {
public partial class HwpUIHelper : IDisposable {
    /// <summary>
    /// Frame whose native UI helper is looked up again on each call; the helper pointer is never
    /// cached, so each call sees whatever helper the frame has at that moment.
    /// </summary>
    private HwpFrameProxy m_Frame = null;
    
    /// <summary>
    /// The frame is stored without a null check; a null frame makes each helper-based method throw
    /// when it calls m_Frame.GetNative().
    /// </summary>
    public HwpUIHelper(HwpFrameProxy frame) {
        m_Frame = frame;
    }
    
    /// <summary>
    /// Called from Dispose(true); it only drops the reference and does not release the frame.
    /// </summary>
    private void ReleaseFrame() {
        m_Frame = null;
    }
    
    /// <summary>
    /// Called on the finalizer path and does the same as ReleaseFrame.
    /// </summary>
    private void FinalizeFrame() {
        m_Frame = null;
    }
    
    /// <summary>
    /// Returns 0 when the frame has no UI helper, so callers see an empty list rather than an
    /// error; otherwise the native count for that control and group is returned unchanged.
    /// </summary>
    public unsafe int GetItemCount(int ctrlId, int groupIndex) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperItemCount(helper, ctrlId, groupIndex);
    }
    
    /// <summary>
    /// Falls back to -1 when no helper exists, not 0 as GetItemCount does.
    /// </summary>
    public unsafe int GetSelectedItemIndex(int ctrlId, int groupIndex) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperSelectedItemIndex(helper, ctrlId, groupIndex);
    }
    
    /// <summary>
    /// Fills the caller's parameter set with one item's data; returns false without touching the
    /// set when there is no helper or no set.
    /// </summary>
    public unsafe bool GetItemSet(int ctrlId, int groupIndex, int itemIndex, HncParameterSetModule.HncParameterSet set) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        if ((object) set == null) {
            return false;
        }
        // The native parameter set's first pointer-sized field is read as its IHncParameterSet
        // interface, the same layout the preview's Init relies on.
        IHncParameterSet * pParamSet = * (IHncParameterSet **) set.GetNative();
        return Module1.GetHelperItemSet(helper, ctrlId, groupIndex, itemIndex, pParamSet);
    }
    
    /// <summary>
    /// Returns the native result for the given control, group and item; false also comes back when
    /// no helper exists.
    /// </summary>
    public unsafe bool ApplyItem(int ctrlId, int groupIndex, int itemIndex) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.ApplyHelperItem(helper, ctrlId, groupIndex, itemIndex);
    }
    
    /// <summary>
    /// rows and cols reach native code unchecked, so zero or negative counts are left to it to
    /// handle.
    /// </summary>
    public unsafe bool TableCreateRowCol(int rows, int cols) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.HelperTableCreateRowCol(helper, rows, cols);
    }
    
    /// <summary>
    /// Passes rows and cols to the native preview view type setter; false when no helper exists.
    /// </summary>
    public unsafe bool SetPreviewViewType(int rows, int cols) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.SetHelperPreviewViewType(helper, rows, cols);
    }
    
    /// <summary>
    /// Returns IntPtr.Zero when no helper exists, the same value a null native menu pointer would
    /// produce.
    /// </summary>
    public unsafe IntPtr GetOleUIAddVerbMenu() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return IntPtr.Zero;
        }
        return new IntPtr((void *) Module1.GetHelperOleUIAddVerbMenu(helper));
    }
    
    public unsafe int GetChartStyleCount() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperChartStyleCount(helper);
    }
    
    /// <summary>
    /// Falls back to 0 rather than -1, so with no helper the result cannot be told apart from a
    /// native 0.
    /// </summary>
    public unsafe int GetChartStyleIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperChartStyleIndex(helper);
    }
    
    public unsafe int GetChartLayoutCount() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperChartLayoutCount(helper);
    }
    
    public unsafe int GetChartLayoutGroupIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperChartLayoutGroupIndex(helper);
    }
    
    /// <summary>
    /// Falls back to -1, while the chart style and layout getters above fall back to 0.
    /// </summary>
    public unsafe int GetSelectedChartForm() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperSelectedChartForm(helper);
    }
    
    public unsafe bool Is3DChart() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelper3DChart(helper);
    }
    
    public unsafe bool IsChartElementEnabled(int actionID) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperChartElementEnabled(helper, actionID);
    }
    
    public unsafe bool IsVtChart() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperVtChart(helper);
    }
    
    public unsafe bool GetTrendlineErrData() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.GetHelperTrendlineErrData(helper);
    }
    
    /// <summary>
    /// This getter and the dash, thickness and arrow getters below all fall back to -1 when no
    /// helper exists.
    /// </summary>
    public unsafe int GetShapeStyleIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperShapeStyleIndex(helper);
    }
    
    public unsafe int GetDashStyleIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperDashStyleIndex(helper);
    }
    
    public unsafe int GetThicknessIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperThicknessIndex(helper);
    }
    
    public unsafe int GetArrowInfoIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperArrowInfoIndex(helper);
    }
    
    public unsafe int GetFillOverlayCount(int groupIndex) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperFillOverlayCount(helper, groupIndex);
    }
    
    /// <summary>
    /// actionID is reinterpreted as unsigned for the native call, so -1 arrives as 4294967295; the
    /// text effect getter below does the same.
    /// </summary>
    public unsafe int GetShapeEffectUIIndex(int actionID) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperShapeEffectUIIndex(helper, (uint)actionID);
    }
    
    public unsafe int GetTextEffectUIIndex(int actionID) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperTextEffectUIIndex(helper, (uint)actionID);
    }
    
    /// <summary>
    /// From here through GetHatchBrushIndex the fallback is 0, unlike the shape line getters above.
    /// </summary>
    public unsafe int GetGradientGroupType() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperGradientGroupType(helper);
    }
    
    public unsafe int GetTextDashStyleIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperTextDashStyleIndex(helper);
    }
    
    public unsafe int GetTextThicknessIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperTextThicknessIndex(helper);
    }
    
    public unsafe int GetTextHatchBrushIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperTextHatchBrushIndex(helper);
    }
    
    public unsafe int GetTextGradientGroupType() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperTextGradientGroupType(helper);
    }
    
    public unsafe int GetHatchBrushIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperHatchBrushIndex(helper);
    }
    
    /// <summary>
    /// angle is forwarded unchanged; -1 signals that no helper exists.
    /// </summary>
    public unsafe int GetGradientLinearDirectionIndex(float angle) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperGradientLinearDirectionIndex(helper, angle);
    }
    
    /// <summary>
    /// A count whose fallback is -1, not 0, so check the result before using it as a loop bound.
    /// </summary>
    public unsafe int GetGradientBrushCount() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperGradientBrushCount(helper);
    }
    
    /// <summary>
    /// Only the native pointer is null-checked: a null set argument throws when GetNative is called
    /// on it, while a set with no native object returns -1.
    /// </summary>
    public unsafe int GetGradientFaceDirectionIndex(HncParameterSetModule.HncParameterSet set) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        CHncParameterSet * pSet = (CHncParameterSet *) set.GetNative();
        if (pSet == null) {
            return -1;
        }
        return Module1.GetHelperGradientFaceDirectionIndex(helper, pSet);
    }
    
    /// <summary>
    /// Walks two levels of parameter sets: the brush set from GetBrushSet(isPen), its sub-set item
    /// 40964, then integer item 40961 inside that. Any missing set or item gives -1, so -1 means
    /// the style could not be read.
    /// </summary>
    public int GetGradientStyle([MarshalAs(UnmanagedType.U1)] bool isPen) {
        HncParameterSetModule.HncParameterSet groupSet = GetBrushSet(isPen);
        if ((object) groupSet == null) {
            return -1;
        }
        if (!groupSet.ItemExist(40964)) {
            return -1;
        }
        HncParameterSetModule.HncParameterSet subSet = groupSet.GetItemSet(40964);
        if ((object) subSet == null) {
            return -1;
        }
        // ItemExist is checked before GetInt, so a missing item returns -1 instead of whatever
        // GetInt would yield for it.
        if (!subSet.ItemExist(40961)) {
            return -1;
        }
        return subSet.GetInt(40961);
    }
    
    /// <summary>
    /// Same walk as GetGradientStyle, but starting from the text brush set returned by
    /// GetTextBrushSet(isPen).
    /// </summary>
    public int GetTextGradientStyle([MarshalAs(UnmanagedType.U1)] bool isPen) {
        HncParameterSetModule.HncParameterSet groupSet = GetTextBrushSet(isPen);
        if ((object) groupSet == null) {
            return -1;
        }
        if (!groupSet.ItemExist(40964)) {
            return -1;
        }
        HncParameterSetModule.HncParameterSet subSet = groupSet.GetItemSet(40964);
        if ((object) subSet == null) {
            return -1;
        }
        if (!subSet.ItemExist(40961)) {
            return -1;
        }
        return subSet.GetInt(40961);
    }
    
    /// <summary>
    /// Unlike the two gradient style getters above, this one asks native code directly instead of
    /// reading parameter sets.
    /// </summary>
    public unsafe int GetChartMarkerGradientStyle([MarshalAs(UnmanagedType.U1)] bool isPen) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperChartMarkerGradientStyle(helper, isPen);
    }
    
    /// <summary>
    /// Reads item 40962 of the fill brush set and swaps values 3 and 4 before returning, so a
    /// stored 3 is reported as 4 and a stored 4 as 3. All other values pass through, and -1 means
    /// the set or item is missing.
    /// </summary>
    public int GetBrushType() {
        HncParameterSetModule.HncParameterSet set = GetBrushSet(false);
        if ((object) set != null) {
            if (set.ItemExist(40962)) {
                int value;
                value = set.GetInt(40962);
                if (value == 3) {
                    value = 4;
                }
                else if (value == 4) {
                    value = 3;
                }
                return value;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// Same as GetBrushType but on the pen brush set from GetBrushSet(true); for example, a stored
    /// 4 comes back as 3.
    /// </summary>
    public int GetPenBrushType() {
        HncParameterSetModule.HncParameterSet set = GetBrushSet(true);
        if ((object) set != null) {
            if (set.ItemExist(40962)) {
                int value;
                value = set.GetInt(40962);
                if (value == 3) {
                    value = 4;
                }
                else if (value == 4) {
                    value = 3;
                }
                return value;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// Unlike GetBrushType, the text brush type comes straight from native code, and no 3 and 4
    /// swap is applied here.
    /// </summary>
    public unsafe int GetTextBrushType([MarshalAs(UnmanagedType.U1)] bool isPen) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperTextBrushType(helper, isPen);
    }
    
    public unsafe bool IsChartBrushAuto() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperChartBrushAuto(helper);
    }
    
    public unsafe bool IsChartPenAuto() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperChartPenAuto(helper);
    }
    
    /// <summary>
    /// Does nothing when there is no helper or the set has no native object; a null set argument
    /// throws, as in GetGradientFaceDirectionIndex.
    /// </summary>
    public unsafe void SetRecentBrush(HncParameterSetModule.HncParameterSet set, [MarshalAs(UnmanagedType.U1)] bool isPen) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper != null) {
            CHncParameterSet * pSet = (CHncParameterSet *) set.GetNative();
            if (pSet != null) {
                Module1.SetHelperRecentBrush(helper, pSet, isPen);
            }
        }
    }
    
    public unsafe int GetTextDirection() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperTextDirection(helper);
    }
    
    public unsafe bool IsCheckedAction(int actionId) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperCheckedAction(helper, actionId);
    }
    
    /// <summary>
    /// The managed ParameterType is cast by value to HwpParameterType, so the two types must keep
    /// matching numeric values.
    /// </summary>
    public unsafe bool SetGlobalParameterSet(HncParameterSetModule.HncParameterSet set, ParameterType type) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        CHncParameterSet * pSet = (CHncParameterSet *) set.GetNative();
        if (pSet == null) {
            return false;
        }
        return Module1.SetHelperGlobalParameterSet(helper, pSet, (HwpParameterType) type);
    }
    
    public unsafe bool IsEnableBrush() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperEnableBrush(helper);
    }
    
    public unsafe int GetChartSeriesCount() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperChartSeriesCount(helper);
    }
    
    public unsafe int GetChartCategoryCount() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperChartCategoryCount(helper);
    }
    
    public unsafe int GetTemplateFilesCount() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperTemplateFilesCount(helper);
    }
    
    public unsafe bool IsDownloadedTemplateIndex(int index) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperDownloadedTemplateIndex(helper, index);
    }
    
    /// <summary>
    /// Does nothing, with no error, when the frame has no helper.
    /// </summary>
    public unsafe void InitializeTemplateFile() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper != null) {
            Module1.InitializeHelperTemplateFile(helper);
        }
    }
    
    /// <summary>
    /// Falls back to 0 when no helper exists; isHeader selects header or footer in the native call.
    /// </summary>
    public unsafe int GetHeaderFooterType([MarshalAs(UnmanagedType.U1)] bool isHeader) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperHeaderFooterType(helper, isHeader);
    }
    
    /// <summary>
    /// Setter counterpart of GetHeaderFooterType; like it, it does nothing without a helper.
    /// </summary>
    public unsafe void SetHeaderFooterType([MarshalAs(UnmanagedType.U1)] bool isHeader, int type) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper != null) {
            Module1.SetHelperHeaderFooterType(helper, isHeader, type);
        }
    }
    
    public unsafe bool ContainsInnerShadow() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.HelperContainsInnerShadow(helper);
    }
    
    /// <summary>
    /// With no helper the input is returned unchanged, so the mapping acts as identity; for
    /// example, 5 comes back as 5.
    /// </summary>
    public unsafe int ColorMapping(int schemeStyle) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return schemeStyle;
        }
        return Module1.HelperColorMapping(helper, schemeStyle);
    }
    
    public unsafe bool Is3DChartPenEnable() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelper3DChartPenEnable(helper);
    }
    
    private unsafe CHwpUIHelper * GetNative() {
        // Note the confusing naming. GetNative() returns
        // native object, and its semantics is independent of
        // that of the native type which the returned object
        // points to. In this case the returned object is
        // CHwpUIHelper type.
        return Module1.GetFrameUIHelper(m_Frame.GetNative());
    }
    
    /// <summary>
    /// Both branches only null the frame reference; no native memory is released here, and any
    /// later helper call throws on the null frame.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
            ReleaseFrame();
        }
        else {
            FinalizeFrame();
        }
    }
    
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    
    ~HwpUIHelper() {
        Dispose(false);
    }
}
}
