/*
 * Shows recently edited documents for one month beside a calendar that highlights the days with
 * edits, and offers a keyword search over the same records. The constructor queues loading on the
 * thread pool; LoadData_Impl builds the RecentFileCollection and then, on the dispatcher, fills
 * the list through LoadFromMonth, sets the calendar range and attaches the calendar and search-key
 * handlers. displayMode switches between Month and SearchResult. It decides whether calendar
 * navigation and file-change notifications reload the month list, and whether
 * ApplyHighlightCalendar draws from dates or from searchDates. Each search runs on its own thread,
 * which is aborted when a newer search starts or the search is dismissed. Selecting a row fills
 * docInfoPanel, and double-clicking opens the file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EvriLor
{
    /// <summary>
    /// 활동화면 페이지.
    /// </summary>
    public partial class ActivityPage : Page
    {
        /// <summary>
        /// Static routed commands, created once per type and shared by every ActivityPage instance.
        /// </summary>
        public static readonly RoutedCommand CopyFullPath = new RoutedCommand();
        public static readonly RoutedCommand CopyDirPath = new RoutedCommand();
        public static readonly RoutedCommand OpenDirectory = new RoutedCommand();

        /// <summary>
        /// Assigned on a thread-pool thread in LoadData_Impl, so handlers that read it are attached
        /// only after it exists.
        /// </summary>
        RecentFileCollection recentFiles;         // 최근 파일 정보
        System.ComponentModel.ICollectionView itemsView; // 아이템 표시 뷰
        ListDisplayMode displayMode;            // 표시 모드

        /// <summary>
        /// Distinct midnight dates of the month list's existing files, rebuilt by LoadFromMonth and
        /// drawn by ApplyHighlightCalendar in Month mode.
        /// </summary>
        List<DateTime> dates = new List<DateTime>();    // 표시한 문서들의 날짜
        /// <summary>
        /// Last-modified times of the latest search results, drawn instead of dates while
        /// displayMode is SearchResult.
        /// </summary>
        List<DateTime> searchDates = new List<DateTime>();
        List<string> years = new List<string>();        // 해당 월에 편집한 년도
        List<string> months = new List<string>();       // 해당 년도에 편집한 월
        /// <summary>
        /// Filled once with the current month's existing files in LoadData_Impl and exposed through
        /// Items; later list refreshes build new lists instead of changing this one.
        /// </summary>
        List<DocItemTemplate> items = new List<DocItemTemplate>();
        /// <summary>
        /// Cleared and refilled by each search thread alongside searchDates.
        /// </summary>
        List<DocItem> searchItems = new List<DocItem>();

        /// <summary>
        /// At most one search is meant to run: ApplySearch and DismissSearch abort this thread
        /// while its state is Running.
        /// </summary>
        Thread searchThread;
        /// <summary>
        /// Serializes LoadFromMonth, which can be entered from calendar navigation, file updates
        /// and search dismissal.
        /// </summary>
        object loadLock = new object();

        public ActivityPage()
        {
            this.InitializeComponent();

            // Arabic resources need right-to-left layout for the whole page.
            if (Properties.Resources.Culture.IetfLanguageTag == "ar-SA")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }

            // 텍스트 로드
            this.LoadStrings();

            // 데이터 로드!
            this.LoadData();

            // 문서 선택 이벤트 핸들러 등록
            this.listView.SelectionChanged += ListView_SelectionChanged;
        }

        /// <summary>리스트 뷰에 표시할 아이템들.</summary>
        public ICollection<DocItemTemplate> Items
        {
            get { return this.items; }
        }

        public System.ComponentModel.ICollectionView ItemsView
        {
            get { return this.itemsView; }
        }

        private void LoadStrings()
        {
            this.hintText.Text = Properties.Resources.ActivityPage_SearchBoxHintText;
            this.infoMsg.Text = Properties.Resources.ActivityPage_EmptyListView;
        }

        private void LoadData()
        {
            // Moves the file scan off the constructor, so the page appears before the recent-file
            // data is ready.
            ThreadPool.QueueUserWorkItem((arg) => { this.LoadData_Impl(); });
        }

        private void LoadData_Impl()
        {
            this.recentFiles = new RecentFileCollection();
            // Init runs before OnUpdate is subscribed, so change notifications reach this page
            // only after loading has begun.
            this.recentFiles.Init(true);
            this.recentFiles.OnUpdate += this.recentFiles_OnUpdate;

            DateTime currentDate = DateTime.Now;

            // Only files that still exist on disk are listed; stale records for deleted files are
            // skipped.
            foreach (var docItem in this.recentFiles.FilesByMonth(currentDate)) // 해당 달의 파일들!
            {
                if (File.Exists(docItem.OriginalPath))
                {
                    this.items.Add(new DocItemTemplate(docItem));
                }
            }

            // Invoke blocks the worker until the UI work finishes, because controls may only be
            // touched on the dispatcher thread.
            App.Current.Dispatcher.Invoke(new Action(() =>
            {
                ApplyHighlightCalendar();
                this.LoadFromMonth(currentDate);

                // 활동화면 달력에 표시할 날짜는 오늘 날짜로부터 현재 편집 기록들 있는 달까지 가능하도록.
                DateTime start = DateTime.Today;
                if (this.recentFiles.Dates.Count > 0)
                {
                    // The last entry of Dates becomes the earliest date the calendar allows; with
                    // no records the range starts today.
                    start = Convert.ToDateTime(this.recentFiles.Dates.Last());
                }
                this.activityCalendar.ActivityDateStart = start;
                // One month ahead minus one day: if loading runs on the 15th of March, the end
                // bound is the 14th of April.
                this.activityCalendar.ActivityDateEnd = currentDate.AddMonths(1).AddDays(-1);

                // 달력 이벤트 처리시작
                this.activityCalendar.DisplayDateChanged += this.activityCalendar_DateChanged;
                this.activityCalendar.SelectedDateChanged += this.activityCalendar_SelectedDateChanged;
                this.activityCalendar.DrawMonth();

                this.searchBox.KeyDown += this.searchBox_KeyDown;
            }));
        }

        private void hintText_Click(object sender, MouseEventArgs e)
        {
            this.searchBox.Focus();
        }

        private void activityCalendar_DateChanged(object arg)
        {
            DateTime currentDate = this.activityCalendar.DisplayDate;
            // In SearchResult mode, month navigation leaves the search results in place.
            if (this.displayMode == ListDisplayMode.Month)
            {
                this.LoadFromMonth(currentDate);
            }
        }
        private void searchIcon_Click(object sender, EventArgs e)
        {
            // Click restores the hover colors that searchIcon_Push darkened, then runs the search
            // and redraws the highlights.
            var bc = new BrushConverter();
            this.searchIconBorder.Background = (Brush)bc.ConvertFrom("#E9EEFB");
            this.searchIconBorder.BorderBrush = (Brush)bc.ConvertFrom("#90A5DC");
            this.ApplySearch();
            this.ApplyHighlightCalendar();
        }

        private void searchIcon_Push(object sender, EventArgs e)
        {
            var bc = new BrushConverter();
            this.searchIconBorder.Background = (Brush)bc.ConvertFrom("#C0CDEC");
            this.searchIconBorder.BorderBrush = (Brush)bc.ConvertFrom("#90A5DC");
        }

        private void searchIcon_Hover(object sender, EventArgs e)
        {
            var bc = new BrushConverter();
            this.searchIconBorder.Background = (Brush)bc.ConvertFrom("#E9EEFB");
            this.searchIconBorder.BorderBrush = (Brush)bc.ConvertFrom("#90A5DC");
        }

        private void searchIcon_HoverEnd(object sender, EventArgs e)
        {
            this.searchIconBorder.Background = Brushes.Transparent;
            this.searchIconBorder.BorderBrush = Brushes.Transparent;
        }

        private void delIcon_Click(object sender, EventArgs e)
        {
            this.searchBox.Text = "";
        }

        private void searchBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key starts a search; this handler is attached in LoadData_Impl.
            if (e.Key == Key.Return)
            {
                this.ApplySearch();
            }
        }

        private void searchBox_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.searchBox.Text)) // 텍스트 입력 필드 비어있지 않으면
            {                
                this.delIcon.Visibility = Visibility.Visible;                
            }
            else
            {
                // An emptied box restores the search icon, hides the clear icon and returns to the
                // month list.
                this.searchIcon.Visibility = Visibility.Visible;
                this.delIcon.Visibility = Visibility.Hidden;
                this.DismissSearch();
            }
        }

        private void searchBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.hintText.Visibility = Visibility.Hidden;
        }

        private void searchBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.searchBox.Text)) // 텍스트 입력 필드 비어있으면
            {
                this.hintText.Visibility = Visibility.Visible;
            }
        }

        private void ApplySearch()
        {
            if (!string.IsNullOrEmpty(this.searchBox.Text)) // 텍스트 입력 필드 비어있지 않으면
            {
                this.delIcon.Visibility = Visibility.Visible;

                // 이전꺼 쓰레드 없앰
                if ((this.searchThread != null) && (this.searchThread.ThreadState == System.Threading.ThreadState.Running))
                {
                    this.searchThread.Abort();
                }

                // 검색 결과 표시용 쓰레드
                this.searchThread = new Thread(new ParameterizedThreadStart((o) =>
                {
                    // Any exception, including the one raised when the thread is aborted, ends the
                    // search without touching the list or the calendar.
                    try
                    {
                        // These shared lists are cleared at the start of every search and are not
                        // filtered by file existence, unlike the month list.
                        this.searchDates.Clear();
                        this.searchItems.Clear();

                        var result = this.recentFiles.FilesByKeyword((string)o);
                        var items = new List<DocItemTemplate>();
                        foreach (var e in result)
                        {
                            this.searchDates.Add(e.LastModified);
                            this.searchItems.Add(e);
                            items.Add(new DocItemTemplate(e));
                        }
                        this.listView.ItemsSource = items;

                        // 검색해서 출력된 문서의 날짜를 하이라이트 해야 한다.
                        this.displayMode = ListDisplayMode.SearchResult;
                        App.Current.Dispatcher.Invoke(new Action(() => {
                            this.listView.Update();
                            ApplyHighlightCalendar();
                            // infoMsg shows the empty-list text whenever the search finds nothing.
                            if (this.listView.ItemsSource.Count > 0)
                                infoMsg.Visibility = Visibility.Hidden;
                            else
                                infoMsg.Visibility = Visibility.Visible;
                        }));

                    }
                    catch (Exception)
                    {
                    }
                }));
                this.searchThread.Start(this.searchBox.Text);
            }
            else // 입력한 텍스트가 비워 있으면 검색 취소 효과 -> 월 별 문서 보여준다.
            {
                // Searching with an empty box acts as a cancel and reloads the month shown in the
                // calendar.
                App.Current.Dispatcher.Invoke(new Action(() => {
                    LoadFromMonth(activityCalendar.DisplayDate);
                }));
            }
        }

        private void DismissSearch()
        {
            // Already in Month mode: there is nothing to undo, so no reload happens.
            if (this.displayMode == ListDisplayMode.Month)
            {
                return;
            }

            // 리스트 뷰 모드를 월별 표시 모드로 변경해준다.
            this.displayMode = ListDisplayMode.Month;
            this.delIcon.Visibility = Visibility.Hidden;
            this.searchIcon.Visibility = Visibility.Visible;

            // Stops a running search so it cannot replace the month list with stale results after
            // this reload.
            if ((this.searchThread != null) && (this.searchThread.ThreadState == System.Threading.ThreadState.Running))
            {
                this.searchThread.Abort();
            }

            App.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.LoadFromMonth(activityCalendar.DisplayDate);
                ApplyHighlightCalendar();
            }));
        }

        private void ApplyHighlightCalendar()
        {
            // Highlights are rebuilt from scratch from the list that matches displayMode, then the
            // month is redrawn so the change appears.
            this.activityCalendar.HighlightDates.Clear();
            if (this.displayMode == ListDisplayMode.Month)
            {
                foreach (var date in this.dates)
                {
                    this.activityCalendar.HighlightDates.Add(date);
                }
            }
            else
            {
                foreach (var date in this.searchDates)
                {
                    this.activityCalendar.HighlightDates.Add(date);
                }
            }
            this.activityCalendar.DrawMonth();
        }

        private void ListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var item = this.listView.SelectedItem;
            if (item != null)
            {
                // Process.Start with a file path opens the document in the application associated
                // with its file type.
                Process.Start(item.Path);
            }
        }

        private void ListView_SelectionChanged(object sender, EventArgs e)
        {
            var item = this.listView.SelectedItem;
            if (item != null)
            {
                // The panel is filled with the selected document and refreshed; clearing the
                // selection hides it.
                this.docInfoPanel.DocItem = this.listView.SelectedItem;
                this.docInfoPanel.Visibility = Visibility.Visible;
                this.docInfoPanel.UpdateInfo();
            }
            else
            {
                this.docInfoPanel.Visibility = Visibility.Hidden;
            }
        }

        private void recentFiles_OnUpdate(DocItem item, FileSystemEventArgs e)
        {
            App.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Disk changes refresh the list only in Month mode, so search results are not
                // overwritten.
                if (this.displayMode != ListDisplayMode.Month)
                {
                    return;
                }
                DateTime currentDate = this.activityCalendar.DisplayDate;
                this.LoadFromMonth(currentDate);
            }));
        }

        /// <summary>
        /// 달력 선택날짜 변경 이벤트 핸들러. 선택한 날짜로 바로 이동합니다.
        /// </summary>
        /// <param name="arg">선택 날짜</param>
        private void activityCalendar_SelectedDateChanged(object arg)
        {
            DateTime selected = this.activityCalendar.SelectedDate;
            DateTime currentDate = (DateTime)arg;

            // List rows carry their date as a yyyy-MM-dd string, so the selected day is formatted
            // the same way; the list scrolls only when a row for that day is shown.
            var item = this.listView.ItemsSource.Where(x => x.Date.Equals(selected.ToString("yyyy-MM-dd"))).FirstOrDefault();
            if (item != null)
            {
                this.listView.ScrollIntoDate(selected.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// 리스트 뷰에 해당 월에 편집한 기록 출력
        /// </summary>
        /// <param name="date">날짜 정보</param>
        private void LoadFromMonth(DateTime date)
        {            
            // The whole rebuild happens under loadLock, so two reloads cannot interleave their
            // Clear and Add calls on dates and the list.
            lock (this.loadLock)
            {
                var list = this.recentFiles.FilesByMonth(date);
                var items = new List<DocItemTemplate>();

                // Both date lists start empty, so days from the previously shown month do not stay
                // highlighted.
                this.dates.Clear();
                this.activityCalendar.HighlightDates.Clear();
                foreach (var e in list)
                {                    
                    if (File.Exists(e.OriginalPath))
                    {
                        items.Add(new DocItemTemplate(e));

                        // Formatting to yyyy-MM-dd and parsing back drops the time, so an edit at
                        // 14:30 and one at 09:00 on the same day give the same midnight value.
                        DateTime temp = Convert.ToDateTime(e.LastModified.ToString("yyyy-MM-dd"));

                        // Each day is kept once, however many files were edited on it.
                        if (!this.dates.Contains(temp))
                        {
                            this.dates.Add(temp);
                        }

                        if (!this.activityCalendar.HighlightDates.Contains(temp))
                        {
                            this.activityCalendar.HighlightDates.Add(temp);
                        }
                    }
                }

                // ApplyHighlightCalendar then clears HighlightDates again and refills them from
                // dates or searchDates by mode before redrawing.
                this.listView.ItemsSource = items;
                this.listView.Update();
                this.ApplyHighlightCalendar();
                
            }
            // infoMsg shows the empty-list text when the month has no existing files.
            if (this.listView.ItemsSource.Count > 0)
            {
                infoMsg.Visibility = Visibility.Hidden;
            }
            else
            {
                infoMsg.Visibility = Visibility.Visible;
            }
        }

        private void HighlightCalendarDayButton(System.Windows.Controls.Primitives.CalendarDayButton button, DateTime date)
        {
            // A day found in dates gets the highlight background, border and foreground.
            if (this.dates.Contains(date))
            {
                button.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xD9, 0xE2, 0xF6));
                button.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x90, 0xA5, 0xDC));
                button.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
            }
            else
            {
                // Other days lose their background and border; only Sundays get a new foreground,
                // and other days keep the one they had.
                button.Background = null;
                button.BorderBrush = null;

                if (date.DayOfWeek == DayOfWeek.Sunday)
                {
                    button.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                }
            }
        }

        private void PART_VerticalScrollbar_DragOver(object sender, System.Windows.DragEventArgs e)
        {

        }
    }
}
