/*
 * Builds shortcut files in a temporary recent-documents folder, then checks what
 * RecentFileCollection reports after Init(false): the per-month lists, keyword matches, the list
 * of dates, and how duplicates and other files are handled. The constructor must set
 * XDG_CONFIG_HOME before it resolves ApplicationData, or the folder would not be under the
 * per-test root. Opened saves a shortcut with its target and then forces its last-write time,
 * which the tests expect back as LastModified. Dispose restores the variable and deletes the whole
 * tree.
 */
using System;
using System.IO;
using System.Linq;
using EvriLor;
using Xunit;
using WshShellAPI = IWshRuntimeLibrary;

namespace Program.Tests.EvriLor
{
    // The user's recent-document folder (application data\Microsoft\Windows\Recent) holds one shortcut per
    // opened document; application data is pointed at a temporary folder (Mono reads XDG_CONFIG_HOME).
    public class RecentFileCollectionTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance, and xUnit creates a new instance for each test, so tests
        /// never see each other's shortcuts.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "evrilor-recent-" + Guid.NewGuid().ToString("N"));
        private readonly string recent;
        /// <summary>
        /// Captured before the constructor changes it, so Dispose can put back the caller's value,
        /// which may be null.
        /// </summary>
        private readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public RecentFileCollectionTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);
            recent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Windows", "Recent");
            Directory.CreateDirectory(recent);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            Directory.Delete(root, true);
        }

        private void Opened(string linkName, string document, DateTime when)
        {
            string link = Path.Combine(recent, linkName + ".lnk");
            var shortcut = (WshShellAPI.IWshShortcut)new WshShellAPI.WshShell().CreateShortcut(link);
            shortcut.TargetPath = document;
            shortcut.Save();
            // Set after Save, because saving stamps the current time; this timestamp is what the
            // collection sorts by and reports.
            File.SetLastWriteTime(link, when);
        }

        [Fact]
        public void MonthQueryListsThatMonthsDocumentsNewestFirst()
        {
            Opened("Plan.hwp", "/docs/Plan.hwp", new DateTime(2026, 12, 3, 9, 0, 0));
            Opened("Budget.cell", "/docs/Budget.cell", new DateTime(2026, 12, 17, 15, 30, 0));
            Opened("Old.hwp", "/docs/Old.hwp", new DateTime(2026, 11, 30, 23, 0, 0));

            var col = new RecentFileCollection();
            col.Init(false);

            var december = col.FilesByMonth(new DateTime(2026, 12, 1));
            // Old.hwp (30 November) falls outside the month; the two December files come newest
            // first, the 17th before the 3rd.
            Assert.Equal(new[] { "Budget.cell", "Plan.hwp" }, december.Select(x => x.Name));
            Assert.Equal("/docs/Budget.cell", december[0].OriginalPath);
            Assert.Equal(new DateTime(2026, 12, 17, 15, 30, 0), december[0].LastModified);
            Assert.Empty(col.FilesByMonth(new DateTime(2025, 12, 1)));
            // One yyyy-MM-dd entry per day across all months, newest first.
            Assert.Equal(new[] { "2026-12-17", "2026-12-03", "2026-11-30" }, col.Dates);
        }

        [Fact]
        public void KeywordQueryMatchesTheFileNameIgnoringCase()
        {
            Opened("Report 1.hwp", "/report/Report 1.hwp", new DateTime(2026, 10, 1));
            Opened("annual REPORT.show", "/docs/annual REPORT.show", new DateTime(2026, 12, 1));
            Opened("Memo.hwp", "/report/Memo.hwp", new DateTime(2026, 12, 2));

            var col = new RecentFileCollection();
            col.Init(false);

            // Only the link name is matched: Memo.hwp sits in /report but is left out, and the
            // December match comes before the October one.
            Assert.Equal(new[] { "annual REPORT.show", "Report 1.hwp" }, col.FilesByKeyword("report").Select(x => x.Name));
            Assert.Empty(col.FilesByKeyword("budget"));
        }

        [Fact]
        public void ADocumentRecordedTwiceIsListedOnceAndOtherFilesAreSkipped()
        {
            Opened("Plan.hwp", "/docs/Plan.hwp", new DateTime(2026, 12, 3));
            // Same target as Plan.hwp under another link name; only the later record, 9 December,
            // is kept.
            Opened("Plan (2).hwp", "/docs/Plan.hwp", new DateTime(2026, 12, 9));
            // A .lnk with no link data and a file that is not a .lnk: Init must neither list them
            // nor fail on them.
            File.WriteAllText(Path.Combine(recent, "broken.lnk"), "not a shell link");
            File.WriteAllText(Path.Combine(recent, "desktop.ini"), "[.ShellClassInfo]");

            var col = new RecentFileCollection();
            col.Init(false);

            var list = col.FilesByMonth(new DateTime(2026, 12, 1));
            Assert.Single(list);
            Assert.Equal(new DateTime(2026, 12, 9), list[0].LastModified);
        }
    }
}
