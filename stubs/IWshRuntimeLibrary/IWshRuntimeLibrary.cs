// Stands for the Windows Script Host object model (COM, IWshRuntimeLibrary interop): the shortcut object only.
// WshShell.CreateShortcut hands back an IWshShortcut whose Save() writes a Shell Link (.lnk) file
// (header, LinkInfo with the local target path, then the name, arguments and icon strings).
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Only four of the real IWshShortcut's properties are here; WorkingDirectory, Hotkey,
    /// WindowStyle and the others are missing.
    /// </summary>
    public interface IWshShortcut
    {
        string Description { get; set; }
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            // This always returns a new, empty shortcut, even when the .lnk file already exists;
            // Windows Script Host instead loads the existing file's settings.
            return new WshShortcut(PathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        public WshShortcut(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }
        public string Description { get; set; }
        public string TargetPath { get; set; }
        public string Arguments { get; set; }
        public string IconLocation { get; set; }

        public void Save()
        {
            const int HasLinkInfo = 0x2, HasName = 0x4, HasArguments = 0x20, HasIconLocation = 0x40, IsUnicode = 0x80;
            int flags = IsUnicode;
            if (!string.IsNullOrEmpty(TargetPath)) flags |= HasLinkInfo;
            if (!string.IsNullOrEmpty(Description)) flags |= HasName;
            if (!string.IsNullOrEmpty(Arguments)) flags |= HasArguments;
            if (!string.IsNullOrEmpty(IconLocation)) flags |= HasIconLocation;

            var stream = new MemoryStream();
            var w = new BinaryWriter(stream);
            w.Write(0x4C);
            w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
            w.Write(flags);
            w.Write(0x80);                      // FILE_ATTRIBUTE_NORMAL
            // Times, file size and attributes keep fixed values here, whereas the shell copies
            // them from the target file. No target ID list is written either.
            w.Write(new byte[24]);              // creation, access, write times
            w.Write(0);                         // file size
            w.Write(IconLocation != null && IconLocation.Contains(",") ? int.Parse(IconLocation.Substring(IconLocation.LastIndexOf(',') + 1)) : 0);
            w.Write(1);                         // SW_SHOWNORMAL
            w.Write(new byte[12]);              // hot key, reserved

            if ((flags & HasLinkInfo) != 0)
            {
                byte[] ansi = Encoding.Default.GetBytes(TargetPath + "\0");
                byte[] unicode = Encoding.Unicode.GetBytes(TargetPath + "\0");
                byte[] volumeId = new byte[17];
                BitConverter.GetBytes(17).CopyTo(volumeId, 0);
                BitConverter.GetBytes(3).CopyTo(volumeId, 4);     // DRIVE_FIXED
                BitConverter.GetBytes(16).CopyTo(volumeId, 12);   // empty label
                int volumeOffset = 0x24;
                int baseOffset = volumeOffset + volumeId.Length;
                int suffixOffset = baseOffset + ansi.Length;
                int baseUnicodeOffset = suffixOffset + 1;
                int suffixUnicodeOffset = baseUnicodeOffset + unicode.Length;
                int size = suffixUnicodeOffset + 2;
                w.Write(size);
                w.Write(0x24);
                w.Write(0x1);                   // VolumeIDAndLocalBasePath
                w.Write(volumeOffset);
                w.Write(baseOffset);
                w.Write(0);
                w.Write(suffixOffset);
                w.Write(baseUnicodeOffset);
                w.Write(suffixUnicodeOffset);
                w.Write(volumeId);
                w.Write(ansi);
                w.Write((byte)0);
                w.Write(unicode);
                w.Write((short)0);
            }

            string icon = IconLocation != null && IconLocation.Contains(",") ? IconLocation.Substring(0, IconLocation.LastIndexOf(',')) : IconLocation;
            foreach (string text in new[] { Description, Arguments, icon })
            {
                if (!string.IsNullOrEmpty(text))
                {
                    w.Write((ushort)text.Length);
                    w.Write(Encoding.Unicode.GetBytes(text));
                }
            }
            w.Write(0);                         // terminal block
            File.WriteAllBytes(FullName, stream.ToArray());
        }
    }
}
