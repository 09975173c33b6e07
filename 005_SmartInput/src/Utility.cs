/*
 * Static helpers used by the receive flow: a millisecond clock, a per-user storage folder,
 * file-name collision handling, size formatting, extension tests, clipboard loading and
 * foreground-process checks. The storage folder is created on demand in two levels under the
 * roaming application-data folder. getDefaultFolder returns it with a trailing separator, so
 * callers append file names directly. setClipboardData picks the text, bitmap or file-drop format
 * from the extension and adds the CLIPBOARD_TAG format beside the payload. IsOfficeApp inspects
 * the process that owns the foreground window, and a nested class builds a WPF image from a file's
 * shell-associated icon on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using System.Threading;
using System.Text;

using WDraw = System.Drawing;
using FrameBase;

namespace SmartInput
{
    class Utility
    {
		/// <summary>
		/// Relative path appended to the path manager's UX directory; getIcon falls back to the
		/// executing assembly's icon when the combined file does not exist.
		/// </summary>
		private static string ICON_PATH = @"Image\smartinput.ico";
		public static int ICON_NOTI_SIZE = 16;
		public static int ICON_INFO_SIZE = 48;

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowThreadProcessId(IntPtr hWnd, out UInt32 processId);
		
		private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static long currentTimeMillis()
		{
			// Milliseconds since the Unix epoch in UTC; the cast truncates toward zero.
			return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
		}

		
		/// <summary>
		/// Returns the fixed subfolder under roaming application data, creating both levels if
		/// absent; no trailing separator is added here.
		/// </summary>
		private static string getDefaultParentFolder()
		{
			string folder = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData);
			if(!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}

			folder = folder + System.IO.Path.DirectorySeparatorChar + "Fabrikam";
			if(!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			
			return folder;
		}

		/// <summary>
		/// The current Windows user is granted full control only when the folder is first created;
		/// an existing folder keeps its access rules.
		/// </summary>
		public static string getDefaultFolder()
		{
			string folder = getDefaultParentFolder() + System.IO.Path.DirectorySeparatorChar + "SmartInput";
			if(!Directory.Exists(folder))
			{
				Directory.CreateDirectory( folder );

                FileSystemAccessRule rule = new FileSystemAccessRule(WindowsIdentity.GetCurrent().User, FileSystemRights.FullControl, AccessControlType.Allow);
                FileSecurity fs = File.GetAccessControl(folder);
                fs.SetAccessRule(rule);

                File.SetAccessControl(folder, fs);
            }

			return folder + System.IO.Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Lets File.GetAttributes throw for a missing path instead of returning false.
		/// </summary>
		public static bool IsDirectory( string path )
		{
			FileAttributes attribute = File.GetAttributes(path);
			bool bIsDirectory = false;
			if ((attribute & FileAttributes.Directory) != 0)
			{
				bIsDirectory = true;
			}
			return bIsDirectory;
		}

		/// <summary>
		/// Deletes each .bin file directly inside the storage folder; the extension test is
		/// case-sensitive, and a file that fails to delete is skipped silently.
		/// </summary>
		public static void DeleteBinFile()
		{
			foreach(string file in Directory.GetFiles(getDefaultFolder()))
			{
				FileInfo thisFile = new FileInfo(file);
				if(thisFile.Extension == ".bin")
				{
					try{
						thisFile.Delete();
					}
					catch(Exception e)
					{
					}
				}
			}
		}

        /// <summary>
        /// Inserts or bumps a (n) counter before the extension until the name is free: a.txt
        /// becomes a(1).txt, then a(2).txt. The else branch strips the previous "(i)" plus
        /// extension by length, which only works because that suffix was added by this loop.
        /// </summary>
        public static string getNextFileName(string name)
		{
			string extension = System.IO.Path.GetExtension(name);
			int i = 0;
			while(File.Exists(name))
			{
				if(i == 0)
				{
					name = name.Substring(0, name.Length - extension.Length) + "(" + (++i) + ")" + extension;
				}
				else
				{
					name = name.Substring(0, name.Length - ("(" + i + ")" + extension).Length) + "(" + (++i) + ")" + extension;
				}
			}

			return name;
		}

		/// <summary>
		/// Returns null for zero or negative sizes. exponent is the integer part of log base 1024:
		/// 1536 gives about 1.06, so exponent 1, 1536/1024 = 1.5, formatted as "1.5" followed by
		/// unit[1].
		/// </summary>
		public static string getFileSizeFormat(long size)
		{
			if(size <= 0)
			{
				return null;
			}

			string[] unit = {"KB", "MB", "GB"};

			int exponent = (int)(Math.Log10(size) / Math.Log10(1024));
			return (size/ (Math.Pow(1024,exponent))).ToString("#,##0.#") + unit[exponent];
		}
		//////////////////////////////////////////////////////////////////////////
		// 확장자에 따라 파일을 구별한다.
		public static bool isImageType( string extension ) 
		{
			// Matches case-insensitively through ToLower; the extension must include the leading
			// dot, as Path.GetExtension returns it.
			if( extension.ToLower().Equals( ".jpg" ) || extension.ToLower().Equals( ".png" ) ||
				extension.ToLower().Equals( ".gif" ) || extension.ToLower().Equals( ".bmp" ) ||
				extension.ToLower().Equals( ".tiff" ) ) return true;

			return false;
		}
	
		/// <summary>
		/// Audio extensions, matched the same dot-prefixed, case-insensitive way as the other type
		/// tests.
		/// </summary>
		public static bool isRecordType( string extension ) 
		{
			if( extension.ToLower().Equals( ".m4a" ) || extension.ToLower().Equals( ".mp3" ) || 
				extension.ToLower().Equals( ".ogg" ) || extension.ToLower().Equals( ".3gp" ) ) return true;

			return false;
		}
	
		public static bool isVideoType( string extension ) 
		{
			if( extension.ToLower().Equals( ".mov" ) || extension.ToLower().Equals( ".mp4" ) || extension.ToLower().Equals( ".wmv" )) return true;

			return false;
		}
	
		public static bool isHwpType( string extension ) 
		{
			if( extension.ToLower().Equals( ".hwp" )) return true;

			return false;
		}
	
		public static bool isHshowType( string extension ) 
		{
			if( extension.ToLower().Equals( ".show" )) return true;

			return false;
		}

		public static bool isHcellType( string extension ) 
		{
			if( extension.ToLower().Equals( ".cell" )) return true;

			return false;
		}

		public static bool isHwordType( string extension ) 
		{
			if( extension.ToLower().Equals( ".docx" )) return true;

			return false;
		}
	
		public static bool istxtType( string extension ) 
		{
			if( extension.ToLower().Equals( ".txt" )) return true;

			return false;
		}

		/// <summary>
		/// Does nothing when the file is missing. Unlike the type tests, the .txt check here is
		/// case-sensitive, so ".TXT" takes the file-drop branch. Clipboard failures are swallowed
		/// in every branch.
		/// </summary>
		public static void setClipboardData(string path)
		{
			string extension = System.IO.Path.GetExtension(path);

			System.Windows.Forms.DataObject dataPack = new System.Windows.Forms.DataObject();
            List<String> fileList = new List<String>();
			if(File.Exists(path))
			{
				if(extension.Equals(".txt"))
				{
					// Text is read as UTF-8 and placed with up to 2 attempts 200 ms apart; the
					// image and file branches make a single attempt.
					string text = File.ReadAllText(path, Encoding.UTF8);
					dataPack.SetData(System.Windows.Forms.DataFormats.Text, text);
					dataPack.SetData(Consts.CLIPBOARD_TAG, null);
                    try
                    {
                        System.Windows.Forms.Clipboard.SetDataObject(dataPack, true, 2, 200);
                    }
                    catch
                    {

                    }
                }
				// image
				else if(isImageType(extension))
				{
					// The bitmap is disposed only after SetDataObject has run with copy set to
					// true.
					WDraw.Image image = WDraw.Image.FromFile(path, true);
					dataPack.SetData(System.Windows.Forms.DataFormats.Bitmap, image);
					dataPack.SetData(Consts.CLIPBOARD_TAG, null);
                    try
                    {
                        System.Windows.Forms.Clipboard.SetDataObject(dataPack, true);
                    }
                    catch
                    {

                    }
                    image.Dispose();
                }
				// file
				else
				{
					fileList.Add(path);
					// A one-element FileDrop list, so a paste receives the file itself rather than
					// its contents.
					dataPack.SetData(System.Windows.DataFormats.FileDrop, fileList.ToArray());
					dataPack.SetData(Consts.CLIPBOARD_TAG, null);
                    try
                    {
                        System.Windows.Forms.Clipboard.SetDataObject(dataPack, true);
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Builds an ImageSource from the icon Windows associates with FilePath on the first read
        /// of Icon and caches it; while the file is missing Icon returns null and tries again on
        /// later reads.
        /// </summary>
        public class FileToImageIconConverter
        {
            private string filePath;

            private ImageSource icon;

            public string FilePath
            {
                get
                {
                    return filePath;
                }
            }

            public ImageSource Icon
            {
                get
                {
                    if (icon == null && File.Exists(FilePath))
                    {
                        // The GDI icon is disposed right after conversion; the empty rect converts
                        // the whole icon.
                        using (WDraw.Icon shellIconCache = WDraw.Icon.ExtractAssociatedIcon(FilePath))
                        {
                            icon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                                shellIconCache.Handle,
                                System.Windows.Int32Rect.Empty,
                                BitmapSizeOptions.FromEmptyOptions());
                        }
                    }
                    return icon;
                }
            }

            public FileToImageIconConverter(string filePath)
            {
                this.filePath = filePath;
            }
        }

        /// <summary>
        /// The caller owns the returned icon. The icon file is loaded at a square size such as
        /// ICON_NOTI_SIZE 16 or ICON_INFO_SIZE 48; if it is missing, the assembly's associated icon
        /// is resized instead and the source icon disposed.
        /// </summary>
        public static WDraw.Icon getIcon(int size)
		{
			WDraw.Icon newIcon = null;
			string iconPath = App.Instance.FrameEngine.ControlEngine.PathManager.DefaultAppUxXmlDir + ICON_PATH;
			if(String.IsNullOrEmpty(iconPath) || !File.Exists(iconPath))
			{
				WDraw.Icon defaultIcon = WDraw.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
				newIcon = new WDraw.Icon(defaultIcon, new WDraw.Size(size, size));
				defaultIcon.Dispose();
			}
			else
			{
				newIcon = new WDraw.Icon(iconPath, new WDraw.Size(size, size));
			}

			return newIcon;
		}

		/// <summary>
		/// Maps the foreground window to its process and compares the main module's file name,
		/// case-sensitively, with four fixed names. Reading MainModule can throw for processes this
		/// one cannot inspect; that is swallowed and yields false.
		/// </summary>
		public static bool IsOfficeApp()
		{
			IntPtr handle = GetForegroundWindow();
			UInt32 pid;
			GetWindowThreadProcessId(handle, out pid);
			Process proc = Process.GetProcessById((int)pid);

			string moduleName = null;
			try{
				moduleName = proc.MainModule.ModuleName;
			}catch
			{
			}
			proc.Dispose();

			if(moduleName != null)
				if(moduleName.Equals("HShow.exe") || moduleName.Equals("HCell.exe") || moduleName.Equals("Hwp.exe") || moduleName.Equals("Hword.exe"))
				{
					return true;
				}

			return false;
		}

		/// <summary>
		/// Compares a bare program name, without ".exe", case-sensitively against four fixed names;
		/// a null name throws.
		/// </summary>
		public static bool IsFocusOfficeApp(string name)
		{
			if(name.Equals("HShow")|| name.Equals("HCell") || name.Equals("HWord") || name.Equals("Hwp"))
			{
				return true;
			}

			return false;
		}
	}
}
