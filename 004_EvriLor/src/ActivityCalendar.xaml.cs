/*
 * Shows a six-week month grid of clickable day cells with month navigation, painting each cell by
 * whether its date is in the shown month, is a Sunday, is the selected date or is in
 * HighlightDates. The constructor builds 42 Border cells once. DrawMonth then sets
 * DisplayDateStart from DisplayDate and relabels and repaints every cell, and each later lookup
 * finds a cell's date from its position in dayButtons plus that start. Mouse handlers give hover
 * and press feedback, and a click inside the shown month stores SelectedDate, repaints all cells
 * and raises SelectedDateChanged. Prev and next shift DisplayDate by one month, redraw and raise
 * DisplayDateChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvriLor
{
    /// <summary>
    /// ActivityCalendar.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ActivityCalendar : UserControl
    {
        /// <summary>
        /// Callback type shared by both public events; DisplayDateChanged passes null and
        /// SelectedDateChanged passes the previously selected date.
        /// </summary>
        public delegate void ACEvent(object arg);

        /// <summary>
        /// The 42 day cells in row-major order, Sunday first; a cell's index is its day offset from
        /// DisplayDateStart, so this order must match the grid placement.
        /// </summary>
        private List<Border> dayButtons = new List<Border>();
        /// <summary>
        /// DisplayDateStart is the Sunday on or before the first of the shown month and is set only
        /// by DrawMonth.
        /// </summary>
        private DateTime DisplayDateStart, DisplayDateEnd;
        /// <summary>
        /// SelectedDate starts as default(DateTime), so no cell in a normal month matches it until
        /// a click or a caller sets it.
        /// </summary>
        public DateTime ActivityDateStart, ActivityDateEnd, DisplayDate, SelectedDate;

        /// <summary>
        /// Read only when a cell is repainted, so after changing this list call UpdateColors or
        /// DrawMonth for the change to show.
        /// </summary>
        public List<DateTime> HighlightDates = new List<DateTime>();
        public ACEvent DisplayDateChanged;
        public ACEvent SelectedDateChanged;

        public ActivityCalendar()
        {
            InitializeComponent();

            // 날짜 버튼 동적 생성 - 그리드 하드코딩 대신
            for (int index = 0; index < 7 * 6; index++)
            {
                // Each pass builds one cell; index 0 to 41 gives the column as index % 7 and the
                // week as index / 7.
                Border newBorder = new Border();
                TextBlock newLabel = new TextBlock();
                newLabel.VerticalAlignment = VerticalAlignment.Center;
                newLabel.HorizontalAlignment = HorizontalAlignment.Center;
                newLabel.TextAlignment = TextAlignment.Center;
                newLabel.FontFamily = new System.Windows.Media.FontFamily("Drameza Gothic");
                newLabel.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 51, 51, 51));
                // DrawMonth, called at the end of the constructor, replaces this text with the day
                // number.
                newLabel.Text = (index % 7).ToString() + "," + ((index / 7) + 2).ToString();

                newBorder.Child = newLabel;
                newBorder.BorderBrush = null;
                newBorder.BorderThickness = new Thickness(1.0);
                newBorder.Margin = new System.Windows.Thickness(0, 1, 3, 0);
                newBorder.Background = null;
                newBorder.SnapsToDevicePixels = true;

                // MouseUp, not MouseDown, commits a selection; MouseDown only shows the pressed
                // look.
                newBorder.MouseEnter += new System.Windows.Input.MouseEventHandler(day_MouseEnter);
                newBorder.MouseLeave += new System.Windows.Input.MouseEventHandler(day_MouseLeave);
                newBorder.MouseDown += new System.Windows.Input.MouseButtonEventHandler(day_MousePush);
                newBorder.MouseUp += new System.Windows.Input.MouseButtonEventHandler(day_MouseClick);

                Grid.SetColumn(newBorder, index % 7);
                // Weeks go into grid rows 3 to 8, so rows 0 to 2 hold no day cells.
                Grid.SetRow(newBorder, 1 + (index / 7) + 2);
                grid.Children.Add(newBorder);
                // Added in the same order as the grid placement, which BorderToDate relies on.
                dayButtons.Add(newBorder);
            }

            // DisplayDate must be set before DrawMonth, which derives the whole grid from it; the
            // grid opens on the current month.
            DisplayDate = DateTime.Now;
            DrawMonth();
        }

        /// <summary>
        /// Reapplies the hover look over PrevPush's pressed look, then moves back one month;
        /// AddMonths clamps the day, so the 31st becomes the last day of a shorter month.
        /// </summary>
        public void PrevClick(object sender, RoutedEventArgs e) {
            prev_MouseEnter(sender, e);
            DisplayDate = DisplayDate.AddMonths(-1);
            DrawMonth();
            // Listeners receive null and must read DisplayDate themselves.
            if (DisplayDateChanged != null) DisplayDateChanged(null);
        }
        /// <summary>
        /// Same steps as PrevClick, one month forward.
        /// </summary>
        public void NextClick(object sender, RoutedEventArgs e) {
            next_MouseEnter(sender, e);
            DisplayDate = DisplayDate.AddMonths(1);
            DrawMonth();
            if (DisplayDateChanged != null) DisplayDateChanged(null);
        }

        #region Day Events
        /// <summary>
        /// Maps a cell to its date: the fifth cell (index 4) is DisplayDateStart plus four days.
        /// Only meaningful after DrawMonth has set DisplayDateStart.
        /// </summary>
        internal DateTime BorderToDate(Border border)
        {
            int index = dayButtons.IndexOf(border);
            return DisplayDateStart.AddDays(index);
        }

        /// <summary>
        /// Compares calendar days through year-month-day strings, so the time of day is ignored: 9
        /// a.m. and 11 p.m. on the same day are equal. Month and day are not zero-padded, but the
        /// dashes keep fields apart, so month 1 day 11 and month 11 day 1 differ.
        /// </summary>
        internal bool DateEquals(DateTime x, DateTime y)
        {
            bool result = false;

            string x_str = ""
                    + x.Year.ToString() + "-" + x.Month.ToString() + "-" + x.Day.ToString();
            string y_str = ""
                    + y.Year.ToString() + "-" + y.Month.ToString() + "-" + y.Day.ToString();

            result = x_str.Equals(y_str);

            return result;
        }

        public void day_MouseEnter(object sender, RoutedEventArgs e)
        {
            Border border = (Border)sender;
            // Cells from the previous or next month get no hover effect.
            if (BorderToDate(border).Month != DisplayDate.Month) return;

            var bc = new BrushConverter();
            border.Background = (Brush)bc.ConvertFrom("#D9E2F6");
            border.BorderBrush = (Brush)bc.ConvertFrom("#90A5DC");
            border.BorderThickness = new Thickness(1.0);
        }
        public void day_MouseLeave(object sender, RoutedEventArgs e)
        {
            Border border = (Border)sender;
            // Repainting from state undoes both the hover and the pressed look.
            UpdateColor(border);
        }

        public void day_MousePush(object sender, RoutedEventArgs e)
        {
            Border border = (Border)sender;
            // The pressed look is applied to every cell, including ones outside the shown month.
            border.Background = (Brush)new BrushConverter().ConvertFrom("#C0CDEC");
        }

        public void day_MouseClick(object sender, RoutedEventArgs e)
        {
            Border border = (Border)sender;
            DateTime selectedDate = BorderToDate(border);
            // Clicks on days outside the shown month change nothing; those days are reached by
            // navigating.
            if (selectedDate.Month != DisplayDate.Month) return;
            // The old value is kept so SelectedDateChanged can hand it to listeners, who read the
            // new one from SelectedDate.
            DateTime prev = SelectedDate;
            SelectedDate = selectedDate;
            // All cells are repainted so the previously selected cell loses its selected style.
            UpdateColors();
            if (SelectedDateChanged != null) SelectedDateChanged(prev);
        }

        #endregion

        /// <summary>
        /// Repaints all 42 cells from current state without relabelling them; DrawMonth is needed
        /// when DisplayDate changes.
        /// </summary>
        public void UpdateColors()
        {
            foreach (var border in dayButtons)
            {
                UpdateColor(border);
            }
        }

        /// <summary>
        /// Paints one cell in two passes: text colour from month and weekday, then background by
        /// priority, selected first, then highlighted, then plain.
        /// </summary>
        private void UpdateColor(Border border)
        {
            DateTime date = BorderToDate(border);
            TextBlock label = (TextBlock)border.Child;

            // 글씨 색 조절
            if (date.Month == DisplayDate.Month)
            {
                // Sundays in the shown month get reddish text and other days dark grey; outside
                // the month the same split uses light pink and light grey.
                if (date.DayOfWeek == DayOfWeek.Sunday) label.Foreground = new SolidColorBrush(Color.FromArgb(255, 180, 70, 55));
                else label.Foreground = new SolidColorBrush(Color.FromArgb(255, 51, 51, 51));
            }
            else
            {
                if (date.DayOfWeek == DayOfWeek.Sunday) label.Foreground = System.Windows.Media.Brushes.LightPink;
                else label.Foreground = System.Windows.Media.Brushes.LightGray;
            }

            // 배경 색 조절
            BrushConverter bc = new BrushConverter();

            // Cleared first so only highlighted cells keep a tooltip after repainting.
            border.ToolTip = null;

            // This branch does not check the month, so a selected date still shows as selected in
            // a leading or trailing cell, and its white text overrides the colour chosen above.
            if (DateEquals(SelectedDate, date))
            {
                border.Background = (Brush)bc.ConvertFrom("#4C73D5");
                border.BorderThickness = new Thickness(0.0);
                label.Foreground = System.Windows.Media.Brushes.White;
                label.FontWeight = FontWeights.Bold;
            }
            else if (date.Month == DisplayDate.Month && HighlightDates.Where(x => DateEquals(x, date)).Count() > 0)
            {
                // Reached only for days in the shown month that match at least one HighlightDates
                // entry on the same calendar day.
                border.BorderBrush = (Brush)bc.ConvertFrom("#90A5DC");
                border.Background = (Brush)bc.ConvertFrom("#E9EEFB");
                border.BorderThickness = new Thickness(1.0);
                border.ToolTip = Properties.Resources.ActivityPage_DayHasFile;
                label.Foreground = (Brush)bc.ConvertFrom("#335095");
                label.FontWeight = FontWeights.Bold;
            }
            else
            {
                // Transparent fill and border and normal weight undo any earlier selected or
                // highlighted style on this cell.
                border.Background = System.Windows.Media.Brushes.Transparent;

                border.BorderBrush = System.Windows.Media.Brushes.Transparent;
                label.FontWeight = FontWeights.Normal;
            }
        }

        #region Nav Buttons

        /// <summary>
        /// Hover look for the previous-month button, also reapplied by PrevClick after a press.
        /// </summary>
        public void prev_MouseEnter(object sender, RoutedEventArgs e)
        {
            prevBorder.BorderThickness = new Thickness(1);
            prevBorder.Background = new SolidColorBrush(Color.FromArgb(255, 217, 226, 246));
            prevButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 51, 80, 149));
        }
        public void prev_MouseLeave(object sender, RoutedEventArgs e)
        {
            prevBorder.BorderThickness = new Thickness(0);
            prevBorder.Background = System.Windows.Media.Brushes.Transparent;
            prevButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 51, 51, 51));
        }
        /// <summary>
        /// Pressed look, lifted by prev_MouseEnter inside PrevClick or by prev_MouseLeave.
        /// </summary>
        public void PrevPush(object sender, RoutedEventArgs e)
        {
            var bc = new BrushConverter();
            prevBorder.BorderThickness = new Thickness(1);
            prevBorder.Background = (Brush)bc.ConvertFrom("#C0CDEC");
            prevButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 51, 80, 149));
        }

        public void next_MouseEnter(object sender, RoutedEventArgs e)
        {
            nextBorder.BorderThickness = new Thickness(1);
            nextBorder.Background = new SolidColorBrush(Color.FromArgb(255, 217, 226, 246));
            nextButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 51, 80, 149));
        }
        public void next_MouseLeave(object sender, RoutedEventArgs e)
        {
            nextBorder.BorderThickness = new Thickness(0);
            nextBorder.Background = System.Windows.Media.Brushes.Transparent;
            nextButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 51, 51, 51));
        }
        public void NextPush(object sender, RoutedEventArgs e)
        {
            var bc = new BrushConverter();
            nextBorder.BorderThickness = new Thickness(1);
            nextBorder.Background = (Brush)bc.ConvertFrom("#C0CDEC");
            nextButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 51, 80, 149));
        }

        #endregion
        #region DrawMonth

        /// <summary>
        /// Lays out the six-week grid for DisplayDate's month, then relabels and repaints every
        /// cell.
        /// </summary>
        public void DrawMonth()
        {
            DateTime ddate = this.DisplayDate;
            DateTime monthFirstDay = new DateTime(ddate.Year, ddate.Month, 1);
            DateTime monthLastDay = monthFirstDay.AddMonths(1).AddDays(-1);

            // DayOfWeek counts Sunday as 0, so this steps back to the Sunday on or before the
            // first; a month starting on Wednesday (3) begins the grid three days earlier. With
            // the first at offset 0 to 6 and at most 31 days, the 42 cells always reach the
            // month's last day.
            DisplayDateStart = monthFirstDay.AddDays(-1 * (int)(monthFirstDay.DayOfWeek));
            // The first Sunday strictly after the month's last day: a last day on Tuesday (2) adds
            // 5, one on Sunday (0) adds 7.
            DisplayDateEnd = monthLastDay.AddDays(7 - (int)(monthLastDay.DayOfWeek));

            // Header shows the year, a period and a space, then the month with no zero padding.
            this.monthLabel.Text = ddate.Year.ToString() + ". " + ddate.Month.ToString();
            for (int i = 0; i < 42; i++)
            {
                Border border = dayButtons[i];
                TextBlock label = (TextBlock)border.Child;
                // Cell i shows DisplayDateStart plus i days, the same mapping BorderToDate uses.
                DateTime date = DisplayDateStart.AddDays(i);
                label.Text = date.Day.ToString();
                UpdateColor(border);
            }
        }
        #endregion

    }
}
