// Stand-in for the maker's HncOfficeModule: the common-control proxy a frame hands its UI site to.
namespace HncOfficeModule
{
    public partial interface ICommCtrlSiteCli
    {
    }

    public partial class CommCtrlProxy
    {
        private ICommCtrlSiteCli m_UISite;

        public void SetUISite(ICommCtrlSiteCli site)
        {
            m_UISite = site;
        }
    }
}
