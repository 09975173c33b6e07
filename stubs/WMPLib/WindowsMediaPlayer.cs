/*
 * Stand-in for WMPLib, the Windows Media Player COM library (a player can't be had here): a media
 * item tells its play length in seconds, read from the file's own header: the movie header
 * (mvhd) of MP4/MOV files, the file properties object of ASF (WMV) files; 0 for other files.
 * The player holds nothing open, so closing it has nothing to release.
 */
using System;
using System.IO;
using System.Text;

namespace WMPLib
{
    public interface IWMPMedia
    {
        double duration { get; }
    }

    public class WindowsMediaPlayer
    {
        public IWMPMedia newMedia(string bstrURL)
        {
            // The URL is kept as a local file path and nothing is opened here. The Windows Media
            // Player library also takes network URLs, but this stub can only answer those with a
            // duration of 0, because File.Exists fails for them.
            return new Media(bstrURL);
        }

        public void close()
        {
        }

        private class Media : IWMPMedia
        {
            private static readonly Guid AsfHeader = new Guid("75B22630-668E-11CF-A6D9-00AA0062CE6C");
            private static readonly Guid AsfFileProperties = new Guid("8CABDCA1-A947-11CF-8EE4-00C00C205365");
            private readonly string path;

            public Media(string path)
            {
                this.path = path;
            }

            public double duration
            {
                get
                {
                    if (!File.Exists(path))
                        return 0;
                    using (var reader = new BinaryReader(File.OpenRead(path)))
                    {
                        if (reader.BaseStream.Length >= 30 && new Guid(reader.ReadBytes(16)) == AsfHeader)
                            return AsfDuration(reader);
                        return Mp4Duration(reader, 0, reader.BaseStream.Length);
                    }
                }
            }

            private static double AsfDuration(BinaryReader reader)
            {
                reader.BaseStream.Position = 30;
                while (reader.BaseStream.Position + 24 <= reader.BaseStream.Length)
                {
                    long start = reader.BaseStream.Position;
                    var id = new Guid(reader.ReadBytes(16));
                    long size = reader.ReadInt64();
                    if (id == AsfFileProperties)
                    {
                        reader.BaseStream.Position = start + 24 + 16 + 8 + 8 + 8;
                        long playDuration = reader.ReadInt64();   // 100 ns
                        reader.ReadInt64();                        // send duration
                        long preroll = reader.ReadInt64();         // ms
                        return Math.Max(0, playDuration / 1e7 - preroll / 1000.0);
                    }
                    if (size < 24)
                        break;
                    reader.BaseStream.Position = start + size;
                }
                return 0;
            }

            private static double Mp4Duration(BinaryReader reader, long from, long to)
            {
                long position = from;
                while (position + 8 <= to)
                {
                    reader.BaseStream.Position = position;
                    long size = ReadUInt32(reader);
                    string type = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int header = 8;
                    if (size == 1)
                    {
                        size = (long)ReadUInt64(reader);
                        header = 16;
                    }
                    else if (size == 0)
                    {
                        size = to - position;
                    }
                    if (size < header)
                        break;
                    if (type == "moov")
                        return Mp4Duration(reader, position + header, position + size);
                    if (type == "mvhd")
                    {
                        int version = reader.ReadByte();
                        reader.ReadBytes(3);
                        reader.ReadBytes(version == 1 ? 16 : 8);
                        uint timescale = ReadUInt32(reader);
                        ulong length = version == 1 ? ReadUInt64(reader) : ReadUInt32(reader);
                        return timescale == 0 ? 0 : (double)length / timescale;
                    }
                    position += size;
                }
                return 0;
            }

            private static uint ReadUInt32(BinaryReader reader)
            {
                var b = reader.ReadBytes(4);
                return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
            }

            private static ulong ReadUInt64(BinaryReader reader)
            {
                return (ulong)ReadUInt32(reader) << 32 | ReadUInt32(reader);
            }
        }
    }
}
