namespace EvriLor.Update.UpdateControl.Filter
{
    // 업데이트할 구성요소 하나
    public interface IProductItemBase
    {
        // 이 업데이트에서 지워질 구성요소
        bool IsRemoveMark();
        bool IsInstalled();
        // 아직 설치되지 않은 새 구성요소
        bool IsNewRelease();
        string GetInstalledPath();
        long GetDownloadSize();
    }
}
