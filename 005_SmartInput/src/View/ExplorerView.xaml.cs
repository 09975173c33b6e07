/*
 * A WPF user control that lists the files in the configured save folder and lets the user open,
 * copy, delete, rename and sort them. SmartInputListUpdate reads that folder, orders it newest
 * first and passes each path to addFileCollection, which builds a SmartInputData with tooltips,
 * icons and size fields and appends it to FileCollection. FrameActivated loads one of three
 * resource dictionaries for the chosen view type and stores that type in listType before
 * rebuilding, because the per-item fields depend on it. Selection changes and list rebuilds report
 * to the host through the EnableButton and SetFileInfo events. Renaming happens in place: a
 * right-click records the item, the rename command puts it in edit mode, and box_LostFocus commits
 * the typed name by moving the file on disk.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections.Specialized;
using System.Drawing;
using WMPLib;
using System.Windows.Resources;
using Hnc.Controls;
using Hnc.Controls.Manager;


namespace SmartInput.View
{
    public partial class ExplorerView : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by the four header setters; since the control is its own DataContext, bindings to
        /// those properties pick up the new localized titles.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Created empty in the constructor, refilled by SmartInputListUpdate, appended to by
        /// addFileCollection and trimmed by Delete.
        /// </summary>
        ObservableCollection<SmartInputData> _fileCollection;
        public ObservableCollection<SmartInputData> FileCollection
        {
            get { return _fileCollection; }
            protected set { _fileCollection = value; }
        }

        /// <summary>
        /// Called with true when at least one item is selected and false when none are; it is
        /// invoked without a null check, so the host must subscribe before selection can change.
        /// </summary>
        public event EnableButton EnableButton;
        /// <summary>
        /// Receives the status text, either "count + items" or "selected count + info + size"; like
        /// EnableButton it is invoked without a null check.
        /// </summary>
        public event SetFileInfo SetFileInfo;

        /// <summary>
        /// Running byte total for the current selection, reset to 0 at the start of every selection
        /// change.
        /// </summary>
        private long totalFileSize = 0;

        //우클릭으로 들어온 SmartInputData
        private SmartInputData rightClickItem;
        
        //BigIcon = 0,SideBySide = 1,Detail = 2,Thumnail =3
        private int listType;
        /// <summary>
        /// TextBox found inside the row being renamed; box_LostFocus reads the typed name from it,
        /// and it keeps pointing at that box after the edit ends.
        /// </summary>
        private TextBox rightClickTextBox;

        /// <summary>
        /// Direction for _sortColumn; a repeated click on the same header flips it, and a click on
        /// a new header resets it to Ascending.
        /// </summary>
        ListSortDirection _sortDirection;
        /// <summary>
        /// Header that was clicked last; its arrow template is cleared when another header takes
        /// over.
        /// </summary>
        GridViewColumnHeader _sortColumn;

        /// <summary>
        /// Backing fields for the column titles; they are only filled when the details view is
        /// chosen.
        /// </summary>
        string headerName;
        string headerDate;
        string headerType;
        string headerSize;


        /// <summary>
        /// Column title for the name column; every set raises PropertyChanged, even when the value
        /// is unchanged, and the other three header properties follow the same pattern.
        /// </summary>
        public string HeaderName
        {
            get
            {
                return this.headerName;
            }
            set
            {
                this.headerName = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("HeaderName"));
                }
            }

        }

        public string HeaderDate
        {
            get
            {
                return this.headerDate;
            }
            set
            {
                this.headerDate = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("HeaderDate"));
                }
            }

        }

        public string HeaderType
        {
            get
            {
                return this.headerType;
            }
            set
            {
                this.headerType = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("HeaderType"));
                }
            }

        }

        public string HeaderSize
        {
            get
            {
                return this.headerSize;
            }
            set
            {
                this.headerSize = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("HeaderSize"));
                }
            }

        }


        /// <summary>
        /// InitializeComponent has to run first so that the named menu items and listView exist
        /// before InitControl and addHandler touch them; the list stays empty until FrameActivated
        /// is called.
        /// </summary>
        public ExplorerView()
        {
            InitializeComponent();
            InitControl();
            _fileCollection = new ObservableCollection<SmartInputData>();
            this.DataContext = this;
            addHandler();

        }

        /// <summary>
        /// Entry point for the host; type is compared against the Consts view values, and each call
        /// reloads the whole list from disk.
        /// </summary>
        public void FrameActivated(int type)
        {
            InitList(type);
        }

        /// <summary>
        /// The host events are cleared first so no further callbacks reach the host, then the list
        /// handlers are detached. Each menu item drops its Commanding handler before it is disposed
        /// and nulled, so a second call skips the menus.
        /// </summary>
        public void Dispose()
        {
            this.EnableButton = null;
            this.SetFileInfo = null;
            removeHandler();

            if (this.FileCollection != null)
            {
                this.FileCollection.Clear();
            }
            if (OpenContextMenu != null)
            {
                this.OpenContextMenu.Commanding -= new EventHandler(OpenContextMenu_Click);
                this.OpenContextMenu.Dispose();
                this.OpenContextMenu = null;
            }
            if (CopyContextMenu != null)
            {
                this.CopyContextMenu.Commanding -= new EventHandler(CopyContextMenu_Click);
                this.CopyContextMenu.Dispose();
                this.CopyContextMenu = null;
            }
            if (DeleteContextMenu != null)
            {
                this.DeleteContextMenu.Commanding -= new EventHandler(DeleteContextMenu_Click);
                this.DeleteContextMenu.Dispose();
                this.DeleteContextMenu = null;
            }
            if (RenameContextMenu != null)
            {
                this.RenameContextMenu.Commanding -= new EventHandler(RenameContextMenu_Click);
                this.RenameContextMenu.Dispose();
                this.RenameContextMenu = null;
            }
        }

        /// <summary>
        /// Captions come from the string table by IDS key; Copy and Delete also get an image and a
        /// suffix appended to the caption, while Open and Rename get neither.
        /// </summary>
        private void InitControl()
        {
            OpenContextMenu.RenderCaption = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Open", false);
            OpenContextMenu.Commanding += new EventHandler(OpenContextMenu_Click);

            CopyContextMenu.RenderCaption = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Copy", false) + "(_C)";
            CopyContextMenu.Commanding += new EventHandler(CopyContextMenu_Click);
            CopyContextMenu.Image = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("sm_copy.png");

            DeleteContextMenu.RenderCaption = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Delete", false) + "(_D)";
            DeleteContextMenu.Commanding += new EventHandler(DeleteContextMenu_Click);
            DeleteContextMenu.Image = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("dlg_offset_default.png");

            RenameContextMenu.RenderCaption = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Rename", false);
            RenameContextMenu.Commanding += new EventHandler(RenameContextMenu_Click);

        }

        /// <summary>
        /// A fresh dictionary replaces listView.Resources on every call; a type that matches none
        /// of the three constants leaves it empty, so none of the view templates apply.
        /// </summary>
        private void InitList(int type)
        {
            
            ResourceDictionary resource = new ResourceDictionary();
            if (type == Consts.VIEW_LARGEICON)
            {
                resource.Source = new Uri("/SmartInput;component/View/resource/BigIconResource.xaml", UriKind.RelativeOrAbsolute);
            }
            else if (type == Consts.VIEW_SIDEBYSIDE)
            {
                resource.Source = new Uri("/SmartInput;component/View/resource/SideBySideResource.xaml", UriKind.RelativeOrAbsolute);
            }
            else if (type == Consts.VIEW_DETAILS)
            {
                resource.Source = new Uri("/SmartInput;component/View/resource/DetailViewResource.xaml", UriKind.RelativeOrAbsolute);
                // Header titles are loaded only for the details view, which is the only layout
                // here with column headers.
                HeaderName = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_HeaderName", false);
                HeaderDate = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_HeaderDate", false);
                HeaderType = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_HeaderType", false);
                HeaderSize = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_HeaderSize", false);
            }
            
            // This must be set before SmartInputListUpdate, because addFileCollection reads
            // listType to decide between the detail-only fields and the formatted size.
            this.listType = type;
            this.listView.Resources = resource;
            SmartInputListUpdate();
        }


        /// <summary>
        /// Subscribes the same four handlers that removeHandler detaches, so the two stay paired.
        /// </summary>
        private void addHandler()
        {
            this.listView.SelectionChanged += new SelectionChangedEventHandler(listView_SelectionChanged);
            this.listView.KeyDown += new KeyEventHandler(listView_KeyDown);
            this.listView.PreviewMouseRightButtonDown += new MouseButtonEventHandler(listView_PreviewMouseRightButtonDown);
            this.listView.MouseDoubleClick += new MouseButtonEventHandler(listView_MouseDoubleClick);
        }

        private void removeHandler()
        {
            this.listView.SelectionChanged -= new SelectionChangedEventHandler(listView_SelectionChanged);
            this.listView.KeyDown -= new KeyEventHandler(listView_KeyDown);
            this.listView.PreviewMouseRightButtonDown -= new MouseButtonEventHandler(listView_PreviewMouseRightButtonDown);
            this.listView.MouseDoubleClick -= new MouseButtonEventHandler(listView_MouseDoubleClick);
        }

        /// <summary>
        /// Builds the status text from the current selection. Missing files add nothing to the
        /// total. The byte total is integer-divided by 1000 and then 1 is added, so selecting files
        /// of 2500 and 600 bytes gives 3100 / 1000 + 1 = 4, and a selection of empty files still
        /// shows 1.
        /// </summary>
        private void listView_SelectionChanged(object sender, EventArgs e)
        {
            totalFileSize = 0;

            // With nothing selected, the status falls back to the total item count of
            // FileCollection.
            if (this.listView.SelectedItems.Count == 0)
            {
                this.EnableButton(false);
                this.SetFileInfo(FileCollection.Count.ToString() + App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Items", false));
            }
            else
            {
                this.EnableButton(true);

                foreach (SmartInputData item in this.listView.SelectedItems)
                {
                    if (File.Exists(item.localPath))
                    {
                        totalFileSize += new FileInfo(item.localPath).Length;
                    }
                }
                
                SetFileInfo(this.listView.SelectedItems.Count.ToString() + App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_FileInfo", false) +  Utility.getFileSizeFormat(totalFileSize / 1000 + 1));
            }
        }

        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.Modifiers must equal Control exactly, so Ctrl+Shift+C does not copy.
            if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
            {
                Copy();
                e.Handled = true;
            }
            else if (e.Key == Key.Delete || e.Key == Key.D && Keyboard.Modifiers == ModifierKeys.Control)
            {
                Delete();
                e.Handled = true;
            }
        }

        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The row item is taken from the DataContext of the element under the pointer; a
            // double-click on empty space has no SmartInputData, so nothing happens.
            SmartInputData item = (e.OriginalSource as FrameworkElement).DataContext as SmartInputData;
            if (item != null)
            {
                if (File.Exists(item.localPath))
                {
                    // The path is handed to explorer.exe, which opens the file with its associated
                    // program.
                    Process.Start("explorer.exe", item.localPath);
                }
            }
        }

        /// <summary>
        /// Acts on the item recorded by the last right-click rather than on the current selection.
        /// </summary>
        private void OpenContextMenu_Click(object sender, EventArgs e)
        {
            if (rightClickItem != null)
            {
                if (File.Exists(rightClickItem.localPath))
                {
                    Process.Start("explorer.exe", rightClickItem.localPath);
                }  
            }
        }

        /// <summary>
        /// The menu is closed before copying so it does not stay open over the list.
        /// </summary>
        private void CopyContextMenu_Click(object sender, EventArgs e)
        {
            this.contextMenu.IsOpen = false;
            Copy();
           
        }

        /// <summary>
        /// Unlike Open and Rename, this acts on all selected items and not just the right-clicked
        /// one.
        /// </summary>
        private void DeleteContextMenu_Click(object sender, EventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// Starts an in-place rename of the right-clicked item. Window-chrome hit testing is turned
        /// off for the duration and box_LostFocus turns it back on. The row container is looked up
        /// by SelectionHelper.selectedIndex and is only used when that index falls within
        /// FileCollection.
        /// </summary>
        private void RenameContextMenu_Click(object sender, EventArgs e)
        {
            if (rightClickItem != null)
            {
                App.Instance.SmartInputFrame.IsHitTestWindowChrome = false;
                rightClickItem.IsInEditMode = true;
                ListViewItem listViewItem = null;
                if (SelectionHelper.selectedIndex >= 0 && SelectionHelper.selectedIndex < FileCollection.Count)
                {
                    // Clearing the selection first leaves only the row being renamed selected.
                    listView.SelectedItems.Clear();
                    listViewItem = this.listView.ItemContainerGenerator.ContainerFromIndex(SelectionHelper.selectedIndex) as ListViewItem;
                    listViewItem.IsSelected = true;
                }
                if (listViewItem != null)
                {
                    // The edit box is found by searching the row's visual tree for the first
                    // TextBox.
                    rightClickTextBox = UITools.FindVisualChild<TextBox>(listViewItem);
                    rightClickTextBox.AcceptsReturn = false;
                    // Focus is queued at Render priority instead of being set immediately, so it
                    // runs after the pending render pass for the edit-mode change.
                    this.Dispatcher.BeginInvoke(new Action(() => Keyboard.Focus(rightClickTextBox)), DispatcherPriority.Render);
                    // Only the stem is selected; for "report.pdf" (10 characters) with extension
                    // ".pdf" (4 characters) this selects 0 to 6, which is "report".
                    rightClickTextBox.Select(0, rightClickItem.Description.Length - rightClickItem.extension.Length);
                    // Each handler is removed before it is added, so renaming the same row again
                    // does not stack duplicate handlers on the same box.
                    rightClickTextBox.LostFocus -= new RoutedEventHandler(box_LostFocus);
                    rightClickTextBox.PreviewTextInput -= new TextCompositionEventHandler(box_PreviewTextInput);
                    rightClickTextBox.PreviewMouseDoubleClick -= new MouseButtonEventHandler(box_PreviewMouseDoubleClick);
                    rightClickTextBox.KeyDown -= new KeyEventHandler(box_KeyDown);
                    rightClickTextBox.LostFocus += new RoutedEventHandler(box_LostFocus);
                    rightClickTextBox.PreviewTextInput += new TextCompositionEventHandler(box_PreviewTextInput);
                    rightClickTextBox.PreviewMouseDoubleClick += new MouseButtonEventHandler(box_PreviewMouseDoubleClick);
                    rightClickTextBox.KeyDown += new KeyEventHandler(box_KeyDown);
                }
            }
        }

        /// <summary>
        /// Any rename in progress is committed before the new item is recorded; clicking empty
        /// space records null, which is what makes listView_ContextMenuOpening suppress the menu.
        /// </summary>
        private void listView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            box_LostFocus(sender, null);
            rightClickItem = (e.OriginalSource as FrameworkElement).DataContext as SmartInputData;
        }

        private void listView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // With no item under the pointer, marking the event handled keeps the context menu
            // from opening.
            if (rightClickItem == null)
            {
                e.Handled = true;
            }
        }


        /// <summary>
        /// Commits a rename. It is also called on right-click, on Enter and on header click, and it
        /// does nothing unless the recorded item is in edit mode. Edit mode is left first, so every
        /// exit below, including failures, ends editing.
        /// </summary>
        public void box_LostFocus(object sender, RoutedEventArgs e)
        {

            if (rightClickItem != null && rightClickItem.IsInEditMode)
            {
                App.Instance.SmartInputFrame.IsHitTestWindowChrome = true;
                rightClickItem.IsInEditMode = false;
                // An unchanged text means no file operation at all.
                if (rightClickTextBox != null && !rightClickTextBox.Text.Equals(rightClickItem.Description))
                {
                    String originExtension = Path.GetExtension(rightClickItem.localPath);
                    // Invalid file-name characters are replaced through split and join, so "a:b"
                    // becomes "a_b"; the save path is concatenated directly, so it must already
                    // end with a separator.
                    String changedFilePath = ConfigData.GetSavePath() + string.Join("_", rightClickTextBox.Text.Split(Path.GetInvalidFileNameChars()));
                    String changedExtension = Path.GetExtension(changedFilePath);
                    String changedFileName = Path.GetFileNameWithoutExtension(changedFilePath);

                    // A blank stem, for example ".txt" alone, reverts the box and restores
                    // Description from the real file name.
                    if (string.IsNullOrEmpty(changedFileName) || string.IsNullOrWhiteSpace(changedFileName))
                    {
                        rightClickTextBox.Text = rightClickItem.Description;
                        rightClickItem.Description = Path.GetFileName(rightClickItem.localPath);
                        return;
                    }

                    // A name typed without an extension keeps the original one: for "photo.jpg",
                    // typing "pic" gives "pic.jpg", while typing "photo" gives "photo.jpg" again,
                    // which matches Description and is reverted with no move.
                    if (string.IsNullOrEmpty(changedExtension) || string.IsNullOrWhiteSpace(changedExtension))
                    {
                        changedFilePath += originExtension;
                        String name = Path.GetFileName(changedFilePath);
                        if (name.Equals(rightClickItem.Description))
                        {
                            rightClickTextBox.Text = rightClickItem.Description;
                            rightClickItem.Description = Path.GetFileName(rightClickItem.localPath);
                            return;
                        }
                    }

                    // The move targets whatever name Utility.getNextFileName returns for the built
                    // path, and the item takes that name afterwards.
                    changedFilePath = Utility.getNextFileName(changedFilePath);
                    
                    try
                    {
                        // If the move throws, the box reverts and the item keeps its old path,
                        // name and extension.
                        File.Move(rightClickItem.localPath,changedFilePath);
                    }
                    catch (Exception)
                    {
                        rightClickTextBox.Text = rightClickItem.Description;
                        return;
                    }

                    // All three fields are refreshed from the final path so that the list, later
                    // opens and later renames agree with the file on disk.
                    rightClickItem.Description = Path.GetFileName(changedFilePath);
                    rightClickItem.localPath = changedFilePath;
                    rightClickItem.extension = Path.GetExtension(changedFilePath);
                    rightClickTextBox.Text = rightClickItem.Description; 
                }
            }
        }

        /// <summary>
        /// If any character of the composition is an invalid file-name character, for example '?',
        /// the whole input is swallowed, so it never reaches the box.
        /// </summary>
        private void box_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            String str = e.Text;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (Path.GetInvalidFileNameChars().Contains(c) || Path.GetInvalidPathChars().Equals(c))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Marks double-clicks inside the rename box handled so they go no further while the user
        /// is editing.
        /// </summary>
        private void box_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void box_KeyDown(object sender, KeyEventArgs e)
        {
            // AcceptsReturn was turned off when editing began, so Enter commits through the same
            // path as losing focus.
            if (e.Key == Key.Return)
            {
                box_LostFocus(sender, null);
            }

        }

        /// <summary>
        /// Sorts the list by the clicked column and shows an arrow template on it. Clicks that do
        /// not originate from a header are ignored, and a rename in progress is committed before
        /// sorting.
        /// </summary>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked == null)
            {
                return;
            }
            else
            {
                if (rightClickItem != null && rightClickItem.IsInEditMode)
                {
                    box_LostFocus(sender, null);
                }
                if (_sortColumn == headerClicked)
                {
                    _sortDirection = (_sortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending);

                }
                else
                {
                    if (_sortColumn != null)
                        _sortColumn.Column.HeaderTemplate = null;
                    _sortColumn = headerClicked;
                    _sortDirection = ListSortDirection.Ascending;
                }
                if (_sortDirection == ListSortDirection.Ascending)
                {
                    // The arrow templates are looked up in this control's own Resources, not in
                    // the list resources that InitList swaps out.
                    headerClicked.Column.HeaderTemplate =
                      Resources["ArrowUp"] as DataTemplate;
                }
                else
                {
                    headerClicked.Column.HeaderTemplate =
                      Resources["ArrowDown"] as DataTemplate;
                }

                String bindingText = string.Empty;
                // Plain columns sort by the path of their DisplayMemberBinding.
                Binding columnBinding = _sortColumn.Column.DisplayMemberBinding as Binding;
                if (columnBinding != null)
                {
                    bindingText = columnBinding.Path.Path;
                }
                else
                {
                    // For templated columns, the sort key is the binding path of the first
                    // TextBlock in the first row's container. It therefore depends on row 0 being
                    // generated, and it is the same for every templated column. With no rows the
                    // key stays an empty string.
                    ListViewItem item = this.listView.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                    if (item != null)
                    {
                        TextBlock nameTextBlock = UITools.FindVisualChild<TextBlock>(item);
                        if (nameTextBlock != null)
                        {
                            Binding textBinding = BindingOperations.GetBinding(nameTextBlock, TextBlock.TextProperty);
                            if (textBinding != null)
                            {
                                bindingText = textBinding.Path.Path;
                            }
                        }
                    }
                }
                ICollectionView dataView = CollectionViewSource.GetDefaultView(listView.ItemsSource);
                // Clearing first keeps a single sort key, so clicking a new column replaces the
                // old order instead of adding to it.
                dataView.SortDescriptions.Clear();
                dataView.SortDescriptions.Add(new SortDescription(bindingText, _sortDirection));
            }
        }

        /// <summary>
        /// Appends one file, refreshes the item-count status and then calls
        /// SelectionHelper.PageDown on the list.
        /// </summary>
        public void addData(String path)
        {
            addFileCollection(path);
            SetFileInfo(FileCollection.Count.ToString() + App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Items", false));
            SelectionHelper.PageDown(listView);
        }

        /// <summary>
        /// Turns one path into a list item. Each file type gets its own tooltip lines: images show
        /// type, pixel size and size, videos show type, size and duration, and other files show
        /// type, size and write time. The displayed size is the byte length integer-divided by 1000
        /// plus 1, so 1500 bytes becomes 2.
        /// </summary>
        public void addFileCollection(String path)
        {
            FileInfo fi = new FileInfo(path);
            SmartInputData inputData = new SmartInputData();
            inputData.localPath = path;
            inputData.Description = Path.GetFileName(path);
            inputData.writeTime = fi.LastWriteTime.ToString();
            inputData.extension = fi.Extension;
            inputData.Thumbnailpath = path;
            if (Utility.isImageType(fi.Extension))
            {
                inputData.tooltip1 = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_FileType", false) + fi.Extension;
                try
                {
                    // The image is loaded only to read its dimensions and is disposed right away;
                    // Image.FromFile throws OutOfMemoryException for data it cannot decode, in
                    // which case tooltip2 stays unset.
                    System.Drawing.Image image = System.Drawing.Image.FromFile(path);
                    inputData.tooltip2 = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_ImageSize", false) + image.Width + " x " + image.Height;
                    image.Dispose();
                }
                catch (OutOfMemoryException)
                {

                }
                inputData.tooltip3 = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_FileSize", false) + Utility.getFileSizeFormat(fi.Length / 1000 + 1);
            }
            else if (Utility.isVideoType(fi.Extension))
            {
                inputData.tooltip1 = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_FileType", false) + fi.Extension;
                inputData.tooltip2 = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_FileSize", false) + Utility.getFileSizeFormat(fi.Length / 1000 + 1);

                // A media player object is created only to read the duration, and it is closed
                // before the duration is formatted as hh:mm:ss.
                WindowsMediaPlayer player = new WindowsMediaPlayer();
                IWMPMedia media = player.newMedia(path);
                TimeSpan t = TimeSpan.FromSeconds(media.duration);
                player.close();
                inputData.tooltip3 = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_FileDuration", false) + t.ToString(@"hh\:mm\:ss");
            }
            else
            {
                // Known document and audio types get a 48-pixel icon; any other type gets no
                // fileIcon here.
                if (Utility.isRecordType(fi.Extension))
                {
                    inputData.fileIcon = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("music_48.png").Source;
                }
                else if (Utility.isHwpType(fi.Extension))
                {
                    inputData.fileIcon = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("hwp48.png").Source;
                }
                else if (Utility.isHshowType(fi.Extension))
                {
                    inputData.fileIcon = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("show48.png").Source;
                }
                else if (Utility.isHcellType(fi.Extension))
                {
                    inputData.fileIcon = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("cell48.png").Source;
                }
                else if (Utility.isHwordType(fi.Extension))
                {
                    inputData.fileIcon = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("word48.png").Source;
                }
                else if (Utility.istxtType(fi.Extension))
                {
                    inputData.fileIcon = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("txt_48.png").Source;
                }

                inputData.tooltip1 = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_FileType", false) + fi.Extension;
                inputData.tooltip2 = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_FileSize", false) + Utility.getFileSizeFormat(fi.Length / 1000 + 1);
                inputData.tooltip3 = App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_FileWriteTime", false) + fi.LastWriteTime.ToString();
            }

            // The details view needs a numeric size and 16-pixel icons, which overwrite the
            // 48-pixel ones. Here the size is divided by 1024, so 1500 bytes gives 1 + 1 = 2.
            // Types with no fixed icon get the icon from FileToImageIconConverter in thumb
            // instead.
            if (this.listType == Consts.VIEW_DETAILS)
            {
                inputData.Size_detail = (int)(fi.Length / 1024) + 1;
                if (Utility.isRecordType(fi.Extension))
                {
                    inputData.fileIcon = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("music_16.png").Source;
                }
                else if (Utility.isHwpType(fi.Extension))
                {
                    inputData.fileIcon = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("hwp16.png").Source;
                }
                else if (Utility.isHshowType(fi.Extension))
                {
                    inputData.fileIcon = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("show16.png").Source;
                }
                else if (Utility.isHcellType(fi.Extension))
                {
                    inputData.fileIcon = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("cell16.png").Source;
                }
                else if (Utility.isHwordType(fi.Extension))
                {
                    inputData.fileIcon = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("word16.png").Source;
                }
                else if (Utility.istxtType(fi.Extension))
                {
                    inputData.fileIcon = App.Instance.FrameEngine.ControlEngine.ImageManager.GetImage("txt_16.png").Source;
                }
                else
                {
                    inputData.thumb = new Utility.FileToImageIconConverter(path).Icon;
                }
            }
            else
            {
                // Every other view gets only the formatted size string, so Size_detail stays unset
                // there.
                inputData.size = Utility.getFileSizeFormat(fi.Length / 1000 + 1);
            }

            FileCollection.Add(inputData);
        }


        /// <summary>
        /// Rebuilds the list from the save folder. The list is cleared first, so when the save path
        /// throws or is empty the list ends up empty and SetFileInfo is not called. Only the files
        /// directly inside the folder are listed.
        /// </summary>
        public void SmartInputListUpdate()
        {
            string savepath = null;

            FileCollection.Clear();


            try
            {
                savepath = ConfigData.GetSavePath();
            }
            catch (Exception)
            {

            }
            if ((savepath == null) || (savepath.Length == 0))
            {
                return;
            }
            String[] files = Directory.GetFiles(savepath);
            // The comparator compares B with A, so later write times come first; each comparison
            // reads fresh FileInfo objects from disk.
            Array.Sort<String>(files, (String a, String b) => {
                FileInfo infoA = new FileInfo(a);
                FileInfo infoB = new FileInfo(b);
                return infoB.LastWriteTime.CompareTo(infoA.LastWriteTime);
            });
            foreach (String path in files)
            {
                addFileCollection(path);
            }
            SetFileInfo(FileCollection.Count.ToString() + App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_Items", false));
        }

        /// <summary>
        /// Puts the selected paths on the clipboard as a file drop list, so a paste in a file
        /// manager copies the files themselves.
        /// </summary>
        public void Copy()
        {
            System.Collections.Specialized.StringCollection stringCollection = new System.Collections.Specialized.StringCollection();
            foreach (SmartInputData item in listView.SelectedItems)
            {
                stringCollection.Add(item.localPath);
            }
            System.Windows.Clipboard.SetFileDropList(stringCollection);
        }

        /// <summary>
        /// After a Yes/No confirmation, deletes the selected files. An item leaves FileCollection
        /// only after its file delete succeeds, so an item whose file cannot be deleted stays in
        /// the list.
        /// </summary>
        public void Delete()
        {
            if (this.listView.SelectedItems.Count > 0)
            {
                // This text is used when the string table has no IDS_DELTE_MESSAGE; otherwise the
                // table text is formatted with the number of selected items.
                String message = "delete?";
                if (App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_DELTE_MESSAGE", ContainerType.SmartInput, false) != null)
                {
                    message = string.Format(App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_DELTE_MESSAGE", ContainerType.SmartInput, false), listView.SelectedItems.Count);
                }
                Hnc.Controls.MessageBox.Result result = Hnc.Controls.MessageBox.Show(App.Instance.FrameEngine.ControlEngine, message, App.Instance.FrameEngine.ControlEngine.StringManager.GetString("IDS_AppName", false), Hnc.Controls.MessageBox.ButtonStyle.YesNo, Hnc.Controls.MessageBox.IconStyle.Question);
                // Removals are collected and applied after the loop, because removing from
                // FileCollection while enumerating SelectedItems would change the collection being
                // walked.
                List<SmartInputData> removeList = new List<SmartInputData>();
                if (result == Hnc.Controls.MessageBox.Result.Yes)
                {
                    foreach (SmartInputData item in listView.SelectedItems)
                    {
                        if (File.Exists(item.localPath) || item.Extension == ".bin")
                        {
                            try
                            {
                                File.Delete(item.localPath);
                                removeList.Add(item);
                              
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                        }
                    }

                    foreach (SmartInputData item in removeList)
                    {
                        FileCollection.Remove(item);
                    }
                }
            }
        }
    }
}
