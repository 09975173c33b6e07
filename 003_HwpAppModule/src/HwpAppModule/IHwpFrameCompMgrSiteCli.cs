namespace HwpAppModule
{
    // What the office app's compare window does for the engine's compare manager.
    public interface IHwpFrameCompMgrSiteCli
    {
        HwpFrameCompViewCli OnGetLeftView();
        HwpFrameCompViewCli OnGetRightView();
        HwpFrameCompViewCli OnGetMergeView();
        void OnChangeSplitMode(int mode);
        void OnUpdateTitle(string title, int type);
        void OnDoSameAlignment();
        void OnSetSyncScroll(bool set);
        void OnSetViewStyle(bool splitView);
        void OnSetActiveView(bool mergeView);
    }
}
