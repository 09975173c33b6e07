/*
 * Empty interface for frame proxies; it declares no members.
 */
namespace HwpAppModule
{
    public interface IHwpFrameProxy
    {
    }
}
