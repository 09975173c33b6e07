using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace EvriLor
{
    /// <summary>
    /// 활동화면의 문서 목록. 목록은 어느 스레드에서나 ItemsSource에 넣고, UI 스레드에서 Update()로 보여준다.
    /// </summary>
    public partial class ActivityListView : ListBox
    {
        private List<DocItemTemplate> items = new List<DocItemTemplate>();

        public ActivityListView()
        {
            InitializeComponent();
        }

        /// <summary>표시할 문서들.</summary>
        public new List<DocItemTemplate> ItemsSource
        {
            get { return this.items; }
            set { this.items = value ?? new List<DocItemTemplate>(); }
        }

        /// <summary>선택한 문서. 없으면 null.</summary>
        public new DocItemTemplate SelectedItem
        {
            get { return base.SelectedItem as DocItemTemplate; }
        }

        /// <summary>ItemsSource를 수정일 순(최근 것부터)으로 보여준다.</summary>
        public void Update()
        {
            base.ItemsSource = this.items.OrderByDescending(x => x.LastModified).ToList();
        }

        /// <summary>해당 날짜("yyyy-MM-dd")의 첫 문서가 보이도록 스크롤한다.</summary>
        public void ScrollIntoDate(string date)
        {
            var item = this.Items.OfType<DocItemTemplate>().FirstOrDefault(x => x.Date == date);
            if (item != null)
            {
                this.ScrollIntoView(item);
            }
        }
    }
}
