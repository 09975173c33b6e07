namespace HwpAppModule
{
    public partial class HwpUIHelper
    {
        // The brush (or pen) parameter set of the engine's current selection.
        private unsafe HncParameterSetModule.HncParameterSet GetBrushSet(bool isPen)
        {
            CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
            if (helper == null) {
                return null;
            }
            return HncParameterSetModule.HncParameterSet.FromNative((System.IntPtr)Module1.GetHelperBrushSet(helper, isPen ? HwpParameterType.PenBrush : HwpParameterType.Brush));
        }

        // The brush (or pen) parameter set of the text of the engine's current selection.
        private unsafe HncParameterSetModule.HncParameterSet GetTextBrushSet(bool isPen)
        {
            CHwpUIHelper * helper = Module1.GetFrameUIHelper(m_Frame.GetNative());
            if (helper == null) {
                return null;
            }
            return HncParameterSetModule.HncParameterSet.FromNative((System.IntPtr)Module1.GetHelperBrushSet(helper, isPen ? HwpParameterType.TextPenBrush : HwpParameterType.TextBrush));
        }
    }
}
