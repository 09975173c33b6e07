/*
 * Static forwarders pass widget events, together with the frame's native object, to Module1 and
 * report the native result as a bool.
 */
using System;

namespace HwordAppModule
{
    public class HwordFrameWidgetEventHandleHelper : IDisposable
    {
        public HwordFrameWidgetEventHandleHelper() { }
        ~HwordFrameWidgetEventHandleHelper() { Dispose(false); }

        /// <summary>
        /// The control ID is cast to uint and bPreview is sent as 1 or 0. The method returns true
        /// only when the native result equals 1, so 0 or 2, for example, gives false.
        /// </summary>
        public static unsafe bool OnGroupItemSelected(HwordFrameProxy frame, int nCtrlID, int nGroupIndex, int nItemIndex, bool bPreview) { return (Module1.OnGroupItemSelected(frame.GetNativeFrame(), (uint)nCtrlID, nGroupIndex, nItemIndex, bPreview ? 1 : 0) == 1); }
        public static unsafe bool OnListChange(HwordFrameProxy frame, int nCtrlID, int nItemIndex) { return (Module1.OnListChange(frame.GetNativeFrame(), nCtrlID, nItemIndex) == 1); }
        public static unsafe bool OnSpinChange(HwordFrameProxy frame, int nCtrlID, double value) { bool expected = true; return (Module1.OnSpinChange(frame.GetNativeFrame(), nCtrlID, value) == expected); }
        protected virtual void Dispose(bool disposing) { }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
    }
}
