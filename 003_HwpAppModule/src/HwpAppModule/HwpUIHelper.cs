using System;
using System.Windows;

using global::System.Runtime.InteropServices;
using global::System.Runtime.ExceptionServices;
namespace HwpAppModule {
public partial class HwpUIHelper : IDisposable {
    private HwpFrameProxy m_Frame = null;
    
    public HwpUIHelper(HwpFrameProxy frame) {
        m_Frame = frame;
    }
    
    private void ReleaseFrame() {
        m_Frame = null;
    }
    
    private void FinalizeFrame() {
        m_Frame = null;
    }
    
    public unsafe int GetItemCount(int ctrlId, int groupIndex) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.SetHelperItemIndex(helper, ctrlId, groupIndex);
    }
    
    public unsafe int GetSelectedItemIndex(int ctrlId, int groupIndex) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperItemIndex(helper, ctrlId, groupIndex);
    }
    
    public unsafe bool GetItemSet(int ctrlId, int groupIndex, int itemIndex, HncParameterSetModule.HncParameterSet set) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        if ((object) set == null) {
            return false;
        }
        IHncParameterSet * pParamSet = * (IHncParameterSet **) set.GetNative();
        return Module1.ApplyHelperSet(helper, ctrlId, groupIndex, itemIndex, pParamSet);
    }
    
    public unsafe bool ApplyItem(int ctrlId, int groupIndex, int itemIndex) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperInRange(helper, ctrlId, groupIndex, itemIndex);
    }
    
    public unsafe bool TableCreateRowCol(int rows, int cols) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperPointOver(helper, rows, cols);
    }
    
    public unsafe bool SetPreviewViewType(int rows, int cols) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperPointInside(helper, rows, cols);
    }
    
    public unsafe IntPtr GetOleUIAddVerbMenu() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return IntPtr.Zero;
        }
        IntPtr menu = new IntPtr((void *) Module1.GetHelperMenu(helper));
        return menu;
    }
    
    public unsafe int GetChartStyleCount() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperLeft(helper);
    }
    
    public unsafe int GetChartStyleIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperTop(helper);
    }
    
    public unsafe int GetChartLayoutCount() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperAnchor(helper);
    }
    
    public unsafe int GetChartLayoutGroupIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperBinding(helper);
    }
    
    public unsafe int GetSelectedChartForm() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperSelection(helper);
    }
    
    public unsafe bool Is3DChart() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperSelected(helper);
    }
    
    public unsafe bool IsChartElementEnabled(int actionID) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperIndexed(helper, actionID);
    }
    
    public unsafe bool IsVtChart() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperActive(helper);
    }
    
    public unsafe bool GetTrendlineErrData() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperEmpty(helper);
    }
    
    public unsafe int GetShapeStyleIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperCapacity(helper);
    }
    
    public unsafe int GetDashStyleIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperDepth(helper);
    }
    
    public unsafe int GetThicknessIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperRows(helper);
    }
    
    public unsafe int GetArrowInfoIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperColumns(helper);
    }
    
    public unsafe int GetFillOverlayCount(int groupIndex) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.SetHelperIndex(helper, groupIndex);
    }
    
    public unsafe int GetShapeEffectUIIndex(int actionID) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.SetHelperHeight(helper, (uint)actionID);
    }
    
    public unsafe int GetTextEffectUIIndex(int actionID) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.SetHelperWidth(helper, (uint)actionID);
    }
    
    public unsafe int GetGradientGroupType() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperWidth(helper);
    }
    
    public unsafe int GetTextDashStyleIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperOffset(helper);
    }
    
    public unsafe int GetTextThicknessIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperStep(helper);
    }
    
    public unsafe int GetTextHatchBrushIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperMaximum(helper);
    }
    
    public unsafe int GetTextGradientGroupType() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperScale(helper);
    }
    
    public unsafe int GetHatchBrushIndex() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperMinimum(helper);
    }
    
    public unsafe int GetGradientLinearDirectionIndex(float angle) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.SetHelperScale(helper, angle);
    }
    
    public unsafe int GetGradientBrushCount() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperPosition(helper);
    }
    
    public unsafe int GetGradientFaceDirectionIndex(HncParameterSetModule.HncParameterSet set) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        CHncParameterSet * pSet = (CHncParameterSet *) set.GetNative();
        if (pSet == null) {
            return -1;
        }
        return Module1.GetHelperParamCount(helper, pSet);
    }
    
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
        if (!subSet.ItemExist(40961)) {
            return -1;
        }
        int result = subSet.GetInt(40961);
        return result;
    }
    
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
        int result = subSet.GetInt(40961);
        return result;
    }
    
    public unsafe int GetChartMarkerGradientStyle([MarshalAs(UnmanagedType.U1)] bool isPen) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperLevel(helper, isPen);
    }
    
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
    
    public unsafe int GetTextBrushType([MarshalAs(UnmanagedType.U1)] bool isPen) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperMode(helper, isPen);
    }
    
    public unsafe bool IsChartBrushAuto() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperReady(helper);
    }
    
    public unsafe bool IsChartPenAuto() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperLocked(helper);
    }
    
    public unsafe void SetRecentBrush(HncParameterSetModule.HncParameterSet set, [MarshalAs(UnmanagedType.U1)] bool isPen) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper != null) {
            CHncParameterSet * pSet = (CHncParameterSet *) set.GetNative();
            if (pSet != null) {
                Module1.SetHelperParamFlag(helper, pSet, isPen);
            }
        }
    }
    
    public unsafe int GetTextDirection() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return -1;
        }
        return Module1.GetHelperIndex(helper);
    }
    
    public unsafe bool IsCheckedAction(int actionId) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperIndexValid(helper, actionId);
    }
    
    public unsafe bool SetGlobalParameterSet(HncParameterSetModule.HncParameterSet set, ParameterType type) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        CHncParameterSet * pSet = (CHncParameterSet *) set.GetNative();
        if (pSet == null) {
            return false;
        }
        return Module1.GetHelperParam(helper, pSet, (HwpParameterType) type);
    }
    
    public unsafe bool IsEnableBrush() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperDirty(helper);
    }
    
    public unsafe int GetChartSeriesCount() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperFlags(helper);
    }
    
    public unsafe int GetChartCategoryCount() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperCount(helper);
    }
    
    public unsafe int GetTemplateFilesCount() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.GetHelperState(helper);
    }
    
    public unsafe bool IsDownloadedTemplateIndex(int index) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperCommandOn(helper, index);
    }
    
    public unsafe void InitializeTemplateFile() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper != null) {
            Module1.ResetHelper(helper);
        }
    }
    
    public unsafe int GetHeaderFooterType([MarshalAs(UnmanagedType.U1)] bool isHeader) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return 0;
        }
        return Module1.SetHelperEnabled(helper, isHeader);
    }
    
    public unsafe void SetHeaderFooterType([MarshalAs(UnmanagedType.U1)] bool isHeader, int type) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper != null) {
            Module1.SetHelperVisible(helper, isHeader, type);
        }
    }
    
    public unsafe bool ContainsInnerShadow() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperVisible(helper);
    }
    
    public unsafe int ColorMapping(int schemeStyle) {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return schemeStyle;
        }
        return Module1.GetHelperOption(helper, schemeStyle);
    }
    
    public unsafe bool Is3DChartPenEnable() {
        CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
        if (helper == null) {
            return false;
        }
        return Module1.IsHelperEnabled(helper);
    }
    
    private unsafe CHwpUIHelper * GetNative() {
        // Note the confusing naming. GetNative() returns
        // native object, and its semantics is independent of
        // that of the native type which the returned object
        // points to. In this case the returned object is
        // CHwpUIHelper type.
        return Module1.GetFrameUIHelper(m_Frame.GetNative());
    }
    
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
