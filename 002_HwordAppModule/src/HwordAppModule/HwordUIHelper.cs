/*
 * Wraps a document frame's native UI helper so that managed UI code can query and change
 * formatting, shape, chart, table, theme and print state. Every method except the dispose ones
 * resolves the helper again on each call. It asks the frame for its native frame, asks Module1 for
 * the helper only when that frame is non-null, and calls the matching native routine only when the
 * helper is also non-null. When either pointer is missing, the method returns a fixed fallback
 * instead: usually -1 for indexes, 0 for counts and false for yes/no queries, with the exceptions
 * noted on each method.
 */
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
    /// <summary>
    /// Holds only a managed frame reference; the native helper is never stored, so there is nothing
    /// native to release here.
    /// </summary>
    public class HwordUIHelper : IDisposable
    {
        /// <summary>
        /// Cleared by ReleaseManaged. Every method dereferences it without a null check, so any
        /// call after Dispose(), or on an instance built with a null frame, throws
        /// NullReferenceException.
        /// </summary>
        private HwordFrameProxy m_Frame;

        public HwordUIHelper(HwordFrameProxy frame)
        {
            this.m_Frame = frame;
        }

        ~HwordUIHelper()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Only the explicit Dispose path clears the frame; the finalizer path calls the empty
        /// ReleaseUnmanaged and leaves the field as it is.
        /// </summary>
        private void ReleaseManaged()
        {
            this.m_Frame = null;
        }

        private void ReleaseUnmanaged()
        {
        }

        /// <summary>
        /// The disposing branch clears the frame reference; the finalizer branch runs only once the
        /// object is unreachable and touches nothing.
        /// </summary>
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
            // GetUiHelper is reached only with a non-null frame; every method below repeats this
            // guard.
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            // The && short-circuits, so the native routine runs only with a non-null helper; a
            // missing frame or helper reads as not checked.
            return nativeHelper != null && Module1.IsCheckedAction(nativeHelper, actionId);
        }

        /// <summary>
        /// Returns -1 when no helper is available; otherwise the native value for the given group
        /// and item is passed through unchanged.
        /// </summary>
        unsafe public int GetGeometryShapeType(int groupIndex, int itemIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetGeometryShapeType(nativeHelper, groupIndex, itemIndex) : -1;
        }

        /// <summary>
        /// Does nothing when the frame or helper is missing, and returns no result telling the
        /// caller whether the native routine ran.
        /// </summary>
        unsafe public void RunInsertShapeAction(int groupIndex, int itemIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            if (nativeHelper != null)
            {
                Module1.RunInsertShapeAction(nativeHelper, groupIndex, itemIndex);
            }
            return;
        }

        /// <summary>
        /// ctrlId selects the control and groupIndex the group within it; the result is -1 when no
        /// helper exists.
        /// </summary>
        unsafe public int GetItemCount(int ctrlId, int groupIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetItemCount(nativeHelper, ctrlId, groupIndex) : -1;
        }

        unsafe public int GetSelectedItemIndex(int ctrlId, int groupIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetSelectedItemIndex(nativeHelper, ctrlId, groupIndex) : -1;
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
            // The value GetNative returns is treated as the address of a stored interface pointer;
            // that stored pointer is read and passed on, not the address itself.
            IHncParameterSet* nativeSet = *(IHncParameterSet**)set.GetNative();
            return Module1.GetItemSet(nativeHelper, ctrlId, groupIndex, itemIndex, nativeSet);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool ApplyItem(int ctrlId, int groupIndex, int itemIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            // False when no helper exists; otherwise the native result for the same control, group
            // and item indexes that GetItemSet takes.
            return nativeHelper != null && Module1.ApplyItem(nativeHelper, ctrlId, groupIndex, itemIndex);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool TableCreateRowCol(int rows, int cols)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            // rows and cols are passed unchecked, so zero or negative values reach the native
            // routine as given.
            return nativeHelper != null && Module1.TableCreateRowCol(nativeHelper, rows, cols);
        }

        /// <summary>
        /// set is dereferenced without a null check. Unlike GetItemSet, its native pointer is cast
        /// directly to CHncParameterSet rather than dereferenced, and the call is skipped when that
        /// pointer is null.
        /// </summary>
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
                        Module1.SetRecentBrush(nativeHelper, nativeSet, isPen);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// The line and effect getters that follow share one shape: each returns the native index,
        /// or -1 when no helper exists.
        /// </summary>
        unsafe public int GetDashStyleIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetDashStyleIndex(nativeHelper) : -1;
        }

        unsafe public int GetThicknessIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetThicknessIndex(nativeHelper) : -1;
        }

        unsafe public int GetArrowInfoIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetArrowInfoIndex(nativeHelper) : -1;
        }

        unsafe public int GetChartDashStyleIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetChartDashStyleIndex(nativeHelper) : -1;
        }

        unsafe public int GetChartThicknessIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetChartThicknessIndex(nativeHelper) : -1;
        }

        unsafe public int GetChartArrowInfoIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetChartArrowInfoIndex(nativeHelper) : -1;
        }

        unsafe public int GetShapeGlowIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetShapeGlowIndex(nativeHelper) : -1;
        }

        unsafe public int GetShapeReflectionIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetShapeReflectionIndex(nativeHelper) : -1;
        }

        unsafe public int GetShapeSoftEdgeIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetShapeSoftEdgeIndex(nativeHelper) : -1;
        }

        unsafe public int GetShapeBevelIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetShapeBevelIndex(nativeHelper) : -1;
        }

        unsafe public int GetChartShapeGlowIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetChartShapeGlowIndex(nativeHelper) : -1;
        }

        unsafe public int GetChartShapeSoftEdgeIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetChartShapeSoftEdgeIndex(nativeHelper) : -1;
        }

        /// <summary>
        /// isPen is forwarded as given; GetChartPenBrushType below takes no flag and calls its own
        /// native routine. Both fall back to -1.
        /// </summary>
        unsafe public int GetChartBrushType([MarshalAs(UnmanagedType.U1)] bool isPen)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetChartBrushType(nativeHelper, isPen) : -1;
        }

        unsafe public int GetChartPenBrushType()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetChartPenBrushType(nativeHelper) : -1;
        }

        /// <summary>
        /// Returns a pair of ints, or (-1, -1) when the helper or the native pair is missing.
        /// </summary>
        unsafe public KeyValuePair<int, int> GetSelctionIndex(int ctrlId)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            if (nativeHelper == null)
            {
                return new KeyValuePair<int, int>(-1, -1);
            }
            // The native call allocates the pair and this method deletes it. Both ints, at byte
            // offsets 0 and 4, are read before the delete, because the memory is gone afterwards.
            NativeIntPair* selectionIndex = Module1.GetSelectionIndex(nativeHelper, ctrlId);
            if (selectionIndex != null)
            {
                int first = *(int*)selectionIndex;
                int second = *(int*)((byte*)selectionIndex + 4);
                Module1.delete((void*)selectionIndex);
                // For a native pair holding 2 and 5, the result has Key 2 and Value 5.
                return new KeyValuePair<int, int>(first, second);
            }
            return new KeyValuePair<int, int>(-1, -1);
        }

        /// <summary>
        /// The fill, alpha and text fill getters below use the same -1 fallback as the index
        /// getters.
        /// </summary>
        unsafe public int GetShapeFillTypeIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetShapeFillTypeIndex(nativeHelper) : -1;
        }

        unsafe public int GetShapeFillAlphaValue()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetShapeFillAlphaValue(nativeHelper) : -1;
        }

        unsafe public int GetShapeLineFillTypeIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetShapeLineFillTypeIndex(nativeHelper) : -1;
        }

        unsafe public int GetShapeLineAlphaValue()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetShapeLineAlphaValue(nativeHelper) : -1;
        }

        unsafe public int GetTextFillTypeIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetTextFillTypeIndex(nativeHelper) : -1;
        }

        /// <summary>
        /// Returns 0 as a float when no helper exists; otherwise the native size is passed through
        /// unconverted.
        /// </summary>
        unsafe public float GetCurrentFontSize()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            if (nativeHelper == null)
            {
                return 0f;
            }
            float currentFontSize = Module1.GetCurrentFontSize(nativeHelper);
            return currentFontSize;
        }

        /// <summary>
        /// Unlike the index getters above, this getter and the language code getter fall back to 0,
        /// not -1, when no helper exists.
        /// </summary>
        unsafe public int GetCurrentUnderlineIndex()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetCurrentUnderlineIndex(nativeHelper) : 0;
        }

        unsafe public int GetCurrentLanguageCode()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetCurrentLanguageCode(nativeHelper) : 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool ContainsInnerShadow()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.ContainsInnerShadow(nativeHelper);
        }

        /// <summary>
        /// The math preset value and count both fall back to 0. The count takes ctrlId and
        /// groupIndex like GetItemCount, but GetItemCount falls back to -1.
        /// </summary>
        unsafe public int GetMathPresetValue(int ctrlId, int groupIndex, int itemIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetMathPresetValue(nativeHelper, ctrlId, groupIndex, itemIndex) : 0;
        }

        unsafe public int GetMathPresetItemCount(int ctrlId, int groupIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetMathPresetItemCount(nativeHelper, ctrlId, groupIndex) : 0;
        }

        /// <summary>
        /// False when no helper exists; otherwise the native load result for the given type.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool LoadThemeLibrary(int type)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.LoadThemeLibrary(nativeHelper, type);
        }

        unsafe public int GetThemePresetItemCount(int ctrlId, int groupIndex)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetThemePresetItemCount(nativeHelper, ctrlId, groupIndex) : 0;
        }

        /// <summary>
        /// Falls back to 0, while GetCurTableStyleIndex just below falls back to -1.
        /// </summary>
        unsafe public int GetCurThemeLibraryIndex(int type)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetCurThemeLibraryIndex(nativeHelper, type) : 0;
        }

        unsafe public int GetCurTableStyleIndex(int type)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetCurTableStyleIndex(nativeHelper, type) : -1;
        }

        /// <summary>
        /// save is converted to 1 or 0 for the native call. A null set, a missing frame or a
        /// missing helper skips the call, and nothing reports whether it ran.
        /// </summary>
        unsafe public void SerializePrintSettingData(HncParameterSet set, [MarshalAs(UnmanagedType.U1)] bool save)
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            if (nativeFrame != null)
            {
                CHwordUIHelper* nativeHelper = Module1.GetUiHelper(nativeFrame);
                if (nativeHelper != null && (object)set != null)
                {
                    CHncParameterSet* nativeSet = (CHncParameterSet*)set.GetNative();
                    Module1.SerializePrintSettingData(nativeHelper, nativeSet, save ? 1 : 0);
                }
            }
            return;
        }

        /// <summary>
        /// The chart series and category counts fall back to 0 when no helper exists.
        /// </summary>
        unsafe public int GetChartSeriesCount()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetChartSeriesCount(nativeHelper) : 0;
        }

        unsafe public int GetChartCategoryCount()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetChartCategoryCount(nativeHelper) : 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsEnableChartBrush()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.IsEnableChartBrush(nativeHelper);
        }

        /// <summary>
        /// Falls back to 0 when no helper exists.
        /// </summary>
        unsafe public int GetChartTextDirection()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return (nativeHelper != null) ? Module1.GetChartTextDirection(nativeHelper) : 0;
        }

        /// <summary>
        /// Each chart yes/no query from here on reads as false when no helper exists, so false does
        /// not tell a missing helper apart from a native no.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Is3DChart()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.Is3DChart(nativeHelper);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsChartDataEnable()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.IsChartDataEnable(nativeHelper);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Is3DChartPenEnable()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.Is3DChartPenEnable(nativeHelper);
        }

        /// <summary>
        /// Returns only a bool despite the Get prefix: false when no helper exists, otherwise the
        /// native result.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool GetTrendlineErrData()
        {
            CHwordFrame* nativeFrame = this.m_Frame.GetNativeFrame();
            CHwordUIHelper* nativeHelper = (nativeFrame != null) ? Module1.GetUiHelper(nativeFrame) : null;
            return nativeHelper != null && Module1.GetTrendlineErrData(nativeHelper);
        }

        /// <summary>
        /// Does the same frame-then-helper lookup that the public methods repeat inline, returning
        /// null where they return their fallback.
        /// </summary>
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
