// Stand-in for the maker's Hnc.Controls widget library: the view base the native widget bridges
// of HwpAppModule enable, disable, show and hide.
namespace Hnc.Controls.AttrType
{
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }
}

namespace Hnc.Controls.Views
{
    public partial class View
    {
        private bool m_IsEnabled = true;
        private Hnc.Controls.AttrType.Visibility m_Visibility = Hnc.Controls.AttrType.Visibility.Visible;

        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set { m_IsEnabled = value; }
        }

        public Hnc.Controls.AttrType.Visibility Visibility
        {
            get { return m_Visibility; }
            set { m_Visibility = value; }
        }
    }
}

namespace Hnc.Controls
{
    // A data item a widget shows.
    public partial class Data
    {
    }
}
