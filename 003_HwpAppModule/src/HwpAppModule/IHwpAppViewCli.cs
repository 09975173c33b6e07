/*
 * Gives native code the CHFrameAppView pointer behind a managed app view.
 */
namespace HwpAppModule
{
    public interface IHwpAppViewCli
    {
        unsafe CHFrameAppView* GetNative();
    }
}
