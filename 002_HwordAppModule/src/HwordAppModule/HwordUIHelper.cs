using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using Hnc.Foundation;
using HncParameterSetModule;
using HwordAppModule;

namespace HwordAppModule
{
    public class HwordUIHelper : IDisposable
    {
        private HwordFrameProxy m_Frame;

        public HwordUIHelper(HwordFrameProxy frame)
        {
            this.m_Frame = frame;
        }

        ~HwordUIHelper()
        {
            this.Dispose(false);
        }

        private void ReleaseManaged()
        {
            this.m_Frame = null;
        }

        private void ReleaseUnmanaged()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseManaged();
            }
            else
            {
                this.ReleaseUnmanaged();
            }
            return;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsCheckedAction(int actionId)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.IsUiScrolledToEnd(nativeHelper, actionId);
        }

        unsafe public int GetGeometryShapeType(int groupIndex, int itemIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.ScrollUiBy(nativeHelper, groupIndex, itemIndex) : -1;
        }

        unsafe public void RunInsertShapeAction(int groupIndex, int itemIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            if (nativeHelper != null)
            {
                Module1.ScrollUiTo(nativeHelper, groupIndex, itemIndex);
            }
            return;
        }

        unsafe public int GetItemCount(int ctrlId, int groupIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.SetUiSelectionRange(nativeHelper, ctrlId, groupIndex) : -1;
        }

        unsafe public int GetSelectedItemIndex(int ctrlId, int groupIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.SetUiCursorPosition(nativeHelper, ctrlId, groupIndex) : -1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool GetItemSet(int ctrlId, int groupIndex, int itemIndex, HncParameterSet set)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            if (nativeHelper == null)
            {
                return false;
            }
            if ((object)set == null)
            {
                return false;
            }
            IHncParameterSet* nativeSet = *(IHncParameterSet**)set.GetNative();
            return Module1.ApplyUiLayoutParameter(nativeHelper, ctrlId, groupIndex, itemIndex, nativeSet);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool ApplyItem(int ctrlId, int groupIndex, int itemIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.IsUiRectVisible(nativeHelper, ctrlId, groupIndex, itemIndex);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool TableCreateRowCol(int rows, int cols)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.IsUiPointInside(nativeHelper, rows, cols);
        }

        unsafe public void SetRecentBrush(HncParameterSet set, [MarshalAs(UnmanagedType.U1)] bool isPen)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            if (nativeFrame != null)
            {
                CHwordUIHelper* nativeHelper = Module1.GetUiHelper(nativeFrame);
                if (nativeHelper != null)
                {
                    CHncParameterSet* nativeSet = (CHncParameterSet*)set.GetNative();
                    if (nativeSet != null)
                    {
                        Module1.SetUiParameterEnabled(nativeHelper, nativeSet, isPen);
                    }
                }
            }
            return;
        }

        unsafe public int GetDashStyleIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiAlpha(nativeHelper) : -1;
        }

        unsafe public int GetThicknessIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiZOrder(nativeHelper) : -1;
        }

        unsafe public int GetArrowInfoIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiDpi(nativeHelper) : -1;
        }

        unsafe public int GetChartDashStyleIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiTheme(nativeHelper) : -1;
        }

        unsafe public int GetChartThicknessIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiStyle(nativeHelper) : -1;
        }

        unsafe public int GetChartArrowInfoIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiFlags(nativeHelper) : -1;
        }

        unsafe public int GetShapeGlowIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiTimeout(nativeHelper) : -1;
        }

        unsafe public int GetShapeReflectionIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiRetryCount(nativeHelper) : -1;
        }

        unsafe public int GetShapeSoftEdgeIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiLastError(nativeHelper) : -1;
        }

        unsafe public int GetShapeBevelIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiDirtyFlag(nativeHelper) : -1;
        }

        unsafe public int GetChartShapeGlowIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiLayout(nativeHelper) : -1;
        }

        unsafe public int GetChartShapeSoftEdgeIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiMode(nativeHelper) : -1;
        }

        unsafe public int GetChartBrushType([MarshalAs(UnmanagedType.U1)] bool isPen)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.SetUiModified(nativeHelper, isPen) : -1;
        }

        unsafe public int GetChartPenBrushType()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiModelVersion(nativeHelper) : -1;
        }

        unsafe public KeyValuePair<int, int> GetSelctionIndex(int ctrlId)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            if (nativeHelper == null)
            {
                return new KeyValuePair<int, int>(-1, -1);
            }
            NativeIntPair* selectionIndex = Module1.GetUiItem(nativeHelper, ctrlId);
            if (selectionIndex != null)
            {
                int first = *(int*)selectionIndex;
                int second = *(int*)((byte*)selectionIndex + 4);
                Module1.delete((void*)selectionIndex);
                return new KeyValuePair<int, int>(first, second);
            }
            return new KeyValuePair<int, int>(-1, -1);
        }

        unsafe public int GetShapeFillTypeIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiTotalCount(nativeHelper) : -1;
        }

        unsafe public int GetShapeFillAlphaValue()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiVisibleCount(nativeHelper) : -1;
        }

        unsafe public int GetShapeLineFillTypeIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiCurrentPage(nativeHelper) : -1;
        }

        unsafe public int GetShapeLineAlphaValue()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiPageCount(nativeHelper) : -1;
        }

        unsafe public int GetTextFillTypeIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiItemCount(nativeHelper) : -1;
        }

        unsafe public float GetCurrentFontSize()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            if (nativeHelper == null)
            {
                return 0f;
            }
            float currentFontSize = Module1.GetUiScale(nativeHelper);
            return currentFontSize;
        }

        unsafe public int GetCurrentUnderlineIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiSize(nativeHelper) : 0;
        }

        unsafe public int GetCurrentLanguageCode()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiPosition(nativeHelper) : 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool ContainsInnerShadow()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.IsUiReadOnly(nativeHelper);
        }

        unsafe public int GetMathPresetValue(int ctrlId, int groupIndex, int itemIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.SetUiItemRange(nativeHelper, ctrlId, groupIndex, itemIndex) : 0;
        }

        unsafe public int GetMathPresetItemCount(int ctrlId, int groupIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiItemValue(nativeHelper, ctrlId, groupIndex) : 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool LoadThemeLibrary(int type)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.IsUiItemChecked(nativeHelper, type);
        }

        unsafe public int GetThemePresetItemCount(int ctrlId, int groupIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.SetUiItemValue(nativeHelper, ctrlId, groupIndex) : 0;
        }

        unsafe public int GetCurThemeLibraryIndex(int type)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.SetUiItemState(nativeHelper, type) : 0;
        }

        unsafe public int GetCurTableStyleIndex(int type)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiItemState(nativeHelper, type) : -1;
        }

        unsafe public void SerializePrintSettingData(HncParameterSet set, [MarshalAs(UnmanagedType.U1)] bool save)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            if (nativeFrame != null)
            {
                CHwordUIHelper* nativeHelper = Module1.GetUiHelper(nativeFrame);
                if (nativeHelper != null && (object)set != null)
                {
                    CHncParameterSet* nativeSet = (CHncParameterSet*)set.GetNative();
                    Module1.ApplyUiParameter(nativeHelper, nativeSet, save ? 1 : 0);
                }
            }
            return;
        }

        unsafe public int GetChartSeriesCount()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiSelectionCount(nativeHelper) : 0;
        }

        unsafe public int GetChartCategoryCount()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiCommandCount(nativeHelper) : 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsEnableChartBrush()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.IsUiFocused(nativeHelper);
        }

        unsafe public int GetChartTextDirection()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetUiState(nativeHelper) : 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Is3DChart()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.IsUiVisible(nativeHelper);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsChartDataEnable()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.IsUiEnabled(nativeHelper);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Is3DChartPenEnable()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.IsUiBusy(nativeHelper);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool GetTrendlineErrData()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.IsUiHelperReady(nativeHelper);
        }

        unsafe private CHwordUIHelper* GetNative()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* result;
            if (nativeFrame == null)
            {
                result = null;
            }
            else
            {
                result = Module1.GetUiHelper(nativeFrame);
            }
            return result;
        }
    }
}
