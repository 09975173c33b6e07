/*
 * Stand-in for HCommon.Util of the frame library: named shared memory holding one UTF-8 text,
 * kept open by this process until it exits so that another process can read it.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;

namespace HCommon.Util
{
    public static class SharedMemory
    {
        private static readonly List<MemoryMappedFile> open = new List<MemoryMappedFile>();

        /// <summary>Layout: 4-byte length, then the UTF-8 bytes.</summary>
        public static void Write(string name, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            var file = MemoryMappedFile.CreateOrOpen(name, bytes.Length + 4);
            using (var stream = file.CreateViewStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(bytes.Length);
                writer.Write(bytes);
            }
            lock (open) open.Add(file);
        }
    }
}
