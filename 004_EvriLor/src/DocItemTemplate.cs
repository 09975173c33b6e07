/*
 * Wraps one DocItem for list display, computing each property on every read from the item's
 * OriginalPath and LastModified. Text properties that touch the file check File.Exists and return
 * an empty string when it is gone, and several also return empty values for a null item. ExtDesc
 * looks the extension's type name up in the registry, Size scales the byte length to a unit, and
 * CompareTo defers ordering to DocItem. Virtual members let a subclass replace the name,
 * description, icons and alignment.
 */
using System;
using System.IO;
using System.Windows.Media;
using Microsoft.Win32;
using System.Collections.Generic;

namespace EvriLor
{
    public class DocItemTemplate
    {
        private DocItem item;
        private static Dictionary<string, ImageSource> icons = new Dictionary<string, ImageSource>();
        private static Dictionary<string, ImageSource> largeIcons = new Dictionary<string, ImageSource>();

        public DocItemTemplate(DocItem item)
        {
            this.item = item;
        }

        public virtual string Name
        {
            get
            {
                return item.Name;
            }
        }

        /// <summary>
        /// Shows the folder holding the file; if GetDirectoryName throws on the path, the resource
        /// text for a missing file is shown instead.
        /// </summary>
        public virtual string Desc
        {
            get
            {
                item.LastModified.ToString("yyyy-MM-dd HH:mm:ss");
                string result;
                try
                {
                    string path = System.IO.Path.GetDirectoryName(item.OriginalPath);
                    result = string.Format("{0}", path);
                }
                catch (Exception)
                {
                    result = Properties.Resources.ActivityPage_FileNotExist_Panel;
                }

                return result;
            }
        }

        /// <summary>
        /// Fetched from the shell through IconUtil on every read.
        /// </summary>
        public virtual ImageSource Icon
        {
            get
            {
                return IconUtil.GetShellIcon(item.OriginalPath);
            }
        }

        public virtual ImageSource LargeIcon
        {
            get
            {
                return IconUtil.GetShellLargeIcon(item.OriginalPath);
            }
        }

        public virtual bool Relevant { get; set; }

        public string Path
        {
            get
            {
                return item.OriginalPath;
            }
        }

        public string Date
        {
            get {
                if (item == null) return "";
                return item.LastModified.ToString("yyyy-MM-dd");
            }
        }

        // 2014-12-31 수정일순 정렬 코드 추가
        public DateTime LastModified
        {
            get
            {
                if (item == null) return new DateTime();
                return item.LastModified;
            }
        }
        /// <summary>
        /// A null argument sorts this item after it; otherwise ordering is whatever
        /// DocItem.CompareTo gives for the two wrapped items.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;
            DocItemTemplate CompareItem = obj as DocItemTemplate;
            return this.item.CompareTo(CompareItem.item);
        }

        public string DateTime
        {
            get {
                if (item == null) return "";
                if (!File.Exists(item.OriginalPath)) return "";
                // tt is the current culture's AM/PM designator and h the unpadded 12-hour value.
                return item.LastModified.ToString("yy.MM.dd tt h:mm:ss");
            }
        }

        public string ExtDesc
        {
            get
            {
                if (item == null) return "";
                if (!File.Exists(item.OriginalPath)) return "";

                // Fallback text: "%s" in the resource is replaced by the extension without its
                // first character, upper-cased, so ".pdf" gives "PDF".
                string unknown_ext_name = Properties.Resources.ActivityPage_UnknownExtension.Replace("%s", item.Extension.Substring(1).ToUpper());
                try
                {
                    // Two registry steps: the default value of HKEY_CLASSES_ROOT\<extension> names
                    // a ProgID, and the default value of that ProgID's key is the readable type
                    // name.
                    using (RegistryKey _key = Registry.ClassesRoot.OpenSubKey(item.Extension))
                    {
                        if (_key == null) return unknown_ext_name;
                        // If the extension key has no default value, OpenSubKey receives null and
                        // throws, and the catch turns that into the fallback text.
                        using (RegistryKey _app = Registry.ClassesRoot.OpenSubKey((string)_key.GetValue(null)))
                        {
                            if (_app == null) return unknown_ext_name;
                            string result = (string)_app.GetValue(null);
                            if (string.IsNullOrWhiteSpace(result)) return unknown_ext_name;
                            return result;
                        }
                    }
                }
                catch (Exception)
                {
                    return unknown_ext_name;
                }

            }
        }
        public string Size
        {
            get
            {
                if (item == null) return "";
                if (!File.Exists(item.OriginalPath)) return "";
                FileInfo fileInfo = new FileInfo(item.OriginalPath);
                long value = fileInfo.Length;
                long limit = 1024;
                string[] units = new string[]
				{
					"B",
					"KB",
					"MB",
					"GB",
					"TB",
					"PB"
				};
                // limit is the smallest size too large for the current unit and grows by 1024 per
                // step, so value * 1024.0 / limit divides by the unit itself: 1536 bytes fails the
                // B check, then with limit 1,048,576 gives "1.50 KB".
                for (int i = 0; i < units.Length; i++)
                {
                    string label = units[i];
                    if (value < limit)
                    {
                        if (label == "B")
                        {
                            // Bytes show as a whole number with no space, as in "512B".
                            return string.Format("{0}{1}", value, label);
                        }
                        return string.Format("{0:0.00} {1}", value * 1024.0 / limit, label);
                    }
                    else
                    {
                        limit *= 1024L;
                    }
                }
                // Reached only for lengths of 1024 PB or more.
                return "";
            }
        }
        public int Count { get; set; }

        /// <summary>
        /// Alignment name for bindings; EmptyItemTemplate returns "Center".
        /// </summary>
        public virtual string Align
        {
            get
            {
                return "Left";
            }
        }
    }
}
