namespace HwpAppModule
{
    // What the office app's frame manager does for the engine.
    public interface IHwpFrameManagerUISiteCli
    {
        void OnExit();
        HwpFrameProxy OnCreateFrame();
        void OnEnableAllWindows(bool enable);
    }
}
