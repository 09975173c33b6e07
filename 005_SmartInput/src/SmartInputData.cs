/*
 * Holds one file-list entry for binding to a view. The caller fills the lowercase properties, and
 * the capitalised read-only properties pass them to the view mostly unchanged. Only IsInEditMode
 * and the Description setter raise PropertyChanged, so other fields changed after binding do not
 * refresh the view. Thumbnail is loaded lazily through the Windows Shell on first read and cached,
 * but only when no fileIcon is set. Description is cleaned to a single line whenever it is read,
 * and the cleaned text replaces the stored value.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Microsoft.WindowsAPICodePack.Shell;

namespace SmartInput
{
    public class SmartInputData : INotifyPropertyChanged
    {
        /**编辑相关属性**/
        #region
        private bool isInEditMode;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the new value equals
        /// the old one.
        /// </summary>
        public bool IsInEditMode
        {
            get
            {
                return this.isInEditMode;
            }
            set
            {
                this.isInEditMode = value;
                // The event is null while nothing has subscribed, and invoking it then would throw
                // a NullReferenceException.
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs("IsInEditMode"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        /**相对路径的缓存又作为真实路径**/
        #region
        public string  localPath { get; set; }
        #endregion

        /**显示文件的图标**/
        #region
        
        public ImageSource fileIcon { get; set; }
        /// <summary>
        /// Both branches yield the value of fileIcon, so this is only a read-only view of it.
        /// </summary>
        public ImageSource FileIcon
        {
            get
            {
                if (this.fileIcon != null)
                    return fileIcon;
                else
                    return null;
            }
        
        }
        #endregion


        /**预览图设置，优先显示文件图标**/
        #region
        public ImageSource thumb { get; set; }
        /// <summary>
        /// This path is only read while both fileIcon and thumb are null, so changing it after a
        /// thumbnail is cached has no effect.
        /// </summary>
        public string Thumbnailpath { get; set; }
        /// <summary>
        /// Returns null whenever fileIcon is set, so a view never gets both an icon and a
        /// thumbnail. Without an icon, a cached thumb wins; otherwise the file at Thumbnailpath is
        /// opened as a ShellFile and its large bitmap is stored in thumb, so the shell is queried
        /// only once.
        /// </summary>
        public ImageSource Thumbnail
        {
            get
            {
                if (this.fileIcon == null)
                {
                    if (this.thumb != null)

                        return thumb;
                    else if (this.Thumbnailpath != null)
                    {
                        using (ShellFile shellFile = ShellFile.FromFilePath(Thumbnailpath))
                        {
                            //返回SDK设置的略缩图
                            thumb=shellFile.Thumbnail.LargeBitmapSource;
                        }
                        return thumb;
                    }
                    else
                        return null;
                }
                else
                    return null;
            }
        }
        #endregion

        /**描述信息**/
        #region
        private string description;
        public string Description
        {
            get {

                if (this.description == null)
                    return null;
                else
                {
                    // Each Trim strips only its own characters from the ends, so mixed whitespace
                    // is removed only when it comes in this order; for example "\t report\r\n"
                    // becomes "report".
                    this.description = this.description.Trim(Environment.NewLine.ToCharArray());
                    this.description = this.description.Trim('\n');
                    this.description = this.description.Trim('\t');
                    this.description = this.description.Trim(' ');
                    // Replacing the whole CRLF pair first turns "a\r\nb" into "a b" rather than "a
                    // b"; the two lines after it catch any lone \n or \r.
                    this.description = this.description.Replace(Environment.NewLine, " ");
                    this.description = this.description.Replace('\n', ' ');
                    this.description = this.description.Replace('\r', ' ');

                    // The cleaned text overwrites the field, so later reads repeat the cleaning on
                    // text that is already clean, and this change raises no notification.
                    return this.description;
                }
            }
            set {
                // The raw text is stored here, and cleaning waits until the next read.
                this.description = value;
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Description"));
            }
        
        }
        #endregion

        /**修改时间信息**/
        #region
        public string writeTime { get; set; }
        /// <summary>
        /// The time is stored as a string, so any date formatting has to happen before it is set.
        /// </summary>
        public string WriteTime
        {
            get
            {
                if(this.writeTime!=null)
                    return  this.writeTime;
                else
                    return null;
            }
        
        }
        #endregion

        /**扩展名**/
        #region
        public string extension { get; set; }
        public string Extension
        {
            get
            {
                if (this.extension != null)
                    return this.extension;
                else
                    return null;
            }
        }
        #endregion


        /**大小**/
        #region
        //排序时用的原字节类型
        public int Size_detail { get; set; }
        /// <summary>
        /// Set separately from Size_detail, and nothing here keeps the two in step.
        /// </summary>
        public string size { get; set; }
        //显示的
        public string Size
        {
            get
            {
                if (this.size != null)
                    return this.size;
                else
                    return null;
            }
        }
        #endregion

        /**默认显示第一行为文件名(有真实路径)，第二行为文件修改时间及类型,空格，文件大小**/
        //字符串1
        #region
        public string tooltip1 { get; set; }
        /// <summary>
        /// Tooltip1, Tooltip2 and Tooltip3 each just return their lowercase field, null included,
        /// and never notify.
        /// </summary>
        public string Tooltip1
        {
            get
            {
                if (this.tooltip1 != null)
                    return this.tooltip1;
                else
                    return null;
            }
        
        }
        #endregion
        //字符串2
        #region
        public string tooltip2 { get; set; }
        public string Tooltip2
        {
            get
            {
                if (this.tooltip2 != null)
                    return this.tooltip2;
                else
                    return null;
            }
        
        }
        #endregion
         //字符串3
        #region
        public string tooltip3 { get; set; }
        public string Tooltip3
        {
            get
            {
                if (this.tooltip3 != null)
                    return this.tooltip3;
                else
                    return null;
            }

        }
        #endregion
    }
}
