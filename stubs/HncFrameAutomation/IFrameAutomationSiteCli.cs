// Stand-in for the maker's HncFrameAutomation: the automation site an office frame hands to its engine.
namespace HncFrameAutomation
{
    public interface IFrameAutomationSiteCli
    {
    }
}
