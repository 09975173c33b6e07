/*
 * Tests Utility's free-name search and its kilobyte size text. xUnit builds a new class instance
 * for each test, so each test gets its own empty folder, and Dispose deletes it with its contents.
 */
using System;
using System.Globalization;
using System.IO;
using SmartInput;
using Xunit;

namespace Program.Tests.SmartInput
{
    // Receiving moves a file to a free name in the save folder, renaming does too, and the list shows sizes in KB/MB/GB.
    public class SmartInputFileTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form has no dashes or braces, so the folder name is unique and still a
        /// plain path segment.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "si-files-" + Guid.NewGuid().ToString("N"));

        public SmartInputFileTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AFileNameInUseGetsTheNextFreeNumber()
        {
            string name = Path.Combine(folder, "memo.txt");
            // A name that is not taken comes back unchanged, with no "(0)" or "(1)" added.
            Assert.Equal(name, Utility.getNextFileName(name));

            File.WriteAllText(name, "a");
            Assert.Equal(Path.Combine(folder, "memo(1).txt"), Utility.getNextFileName(name));

            File.WriteAllText(Path.Combine(folder, "memo(1).txt"), "b");
            File.WriteAllText(Path.Combine(folder, "memo(2).txt"), "c");
            // With memo, memo(1) and memo(2) all present, the search moves past each taken number
            // and stops at 3.
            Assert.Equal(Path.Combine(folder, "memo(3).txt"), Utility.getNextFileName(name));
        }

        [Fact]
        public void ANumberGoesBeforeTheExtensionEvenWithoutOneOrWithItsTextInTheFolder()
        {
            string name = Path.Combine(folder, "memo");
            File.WriteAllText(name, "a");
            Assert.Equal(Path.Combine(folder, "memo(1)"), Utility.getNextFileName(name));

            // A directory named notes.txt checks that the number goes before the file's own
            // extension, not before the first dot in the path.
            string sub = Directory.CreateDirectory(Path.Combine(folder, "notes.txt")).FullName;
            File.WriteAllText(Path.Combine(sub, "notes.txt"), "a");
            File.WriteAllText(Path.Combine(sub, "notes(1).txt"), "b");
            Assert.Equal(Path.Combine(sub, "notes(2).txt"), Utility.getNextFileName(Path.Combine(sub, "notes.txt")));
        }

        [Fact]
        public void SizesInKilobytesAreShownInTheLargestWholeUnit()
        {
            var culture = CultureInfo.CurrentCulture;
            // Invariant culture fixes the separators as "," and ".". The thread's culture is
            // restored in finally so later tests on that thread are unaffected.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // Zero gives null rather than "0KB".
                Assert.Null(Utility.getFileSizeFormat(0));
                Assert.Equal("1KB", Utility.getFileSizeFormat(1));
                Assert.Equal("1,023KB", Utility.getFileSizeFormat(1023));
                Assert.Equal("1MB", Utility.getFileSizeFormat(1024));
                // 1536 KB / 1024 = 1.5, so MB is used with one decimal.
                Assert.Equal("1.5MB", Utility.getFileSizeFormat(1536));
                Assert.Equal("1GB", Utility.getFileSizeFormat(1024 * 1024));
                // 24117248 / 10 truncates to 2411724 KB, which is 2.2999992 GB and is shown as
                // 2.3, so the fraction is rounded, not cut.
                Assert.Equal("2.3GB", Utility.getFileSizeFormat(1024 * 1024 * 23 / 10));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
