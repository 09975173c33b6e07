/*
 * Copies the fields of DocItem into the named controls only when UpdateInfo is called; assigning
 * DocItem alone changes nothing on screen.
 */
using System.Windows.Controls;

namespace EvriLor
{
    /// <summary>활동화면에서 선택한 문서의 정보.</summary>
    public partial class DocInfoPanel : UserControl
    {
        public DocInfoPanel()
        {
            InitializeComponent();
        }

        /// <summary>보여줄 문서.</summary>
        public DocItemTemplate DocItem { get; set; }

        /// <summary>DocItem의 정보를 다시 보여준다.</summary>
        public void UpdateInfo()
        {
            // With no document, the controls keep what they last showed.
            if (DocItem == null)
            {
                return;
            }
            icon.Source = DocItem.LargeIcon;
            name.Text = DocItem.Name;
            type.Text = DocItem.ExtDesc;
            size.Text = DocItem.Size;
            date.Text = DocItem.DateTime;
            path.Text = DocItem.Desc;
        }
    }
}
