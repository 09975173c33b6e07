/*
 * Loads the shortcut files in the current user's Recent folder into a dictionary keyed by shortcut
 * path, turning each into a DocItem through DocItem.FromLink, and can keep that dictionary in sync
 * with a FileSystemWatcher. The queries, the Dates property and the watcher callback all take
 * itemsLock, because watcher events arrive on thread-pool threads. Both file queries merge
 * shortcuts that point at the same document into the newest one and sort newest first. Nothing is
 * listed until Init has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EvriLor
{
    /// <summary>
    /// 사용자의 최근 문서 기록 (Windows 최근 문서 폴더의 바로가기들).
    /// </summary>
    public class RecentFileCollection
    {
        public delegate void UpdateHandler(DocItem item, FileSystemEventArgs e);

        /// <summary>최근 문서 폴더에 기록이 생기거나 바뀌거나 지워질 때.</summary>
        public event UpdateHandler OnUpdate;

        /// <summary>
        /// Keys are shortcut file paths compared without case, so one shortcut seen under two
        /// spellings stays one entry.
        /// </summary>
        private readonly Dictionary<string, DocItem> items = new Dictionary<string, DocItem>(StringComparer.OrdinalIgnoreCase);
        private readonly object itemsLock = new object();
        /// <summary>
        /// Set only when Init is called with watch and the folder exists.
        /// </summary>
        private FileSystemWatcher watcher;
        private string folder;

        /// <summary>기록이 있는 날짜들 ("yyyy-MM-dd"), 최근 날짜부터.</summary>
        public List<string> Dates
        {
            get
            {
                lock (itemsLock)
                {
                    // Only the date part of LastModified counts, so several items on one day give
                    // a single string, newest day first.
                    return items.Values.Select(x => x.LastModified.Date).Distinct().OrderByDescending(x => x)
                        .Select(x => x.ToString("yyyy-MM-dd")).ToList();
                }
            }
        }

        /// <summary>
        /// 최근 문서 폴더를 읽는다. watch면 이후의 변경도 따라간다.
        /// </summary>
        public void Init(bool watch)
        {
            // The Recent folder sits under the roaming application data folder.
            folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Windows", "Recent");
            lock (itemsLock)
            {
                // Cleared first so a repeated Init replaces the contents instead of merging them.
                items.Clear();
                if (Directory.Exists(folder))
                {
                    foreach (string link in Directory.GetFiles(folder, "*.lnk"))
                    {
                        DocItem item = DocItem.FromLink(link);
                        // FromLink can return null, and such a shortcut is left out.
                        if (item != null)
                        {
                            // Keyed by the shortcut, not its target, so several shortcuts to one
                            // document can coexist until Latest merges them.
                            items[link] = item;
                        }
                    }
                }
            }

            // Guarded because FileSystemWatcher cannot be built on a missing directory.
            if (watch && Directory.Exists(folder))
            {
                watcher = new FileSystemWatcher(folder, "*.lnk");
                // The same handler serves all four events and tells them apart by ChangeType.
                watcher.Created += Watcher_Changed;
                watcher.Changed += Watcher_Changed;
                watcher.Deleted += Watcher_Changed;
                watcher.Renamed += Watcher_Changed;
                watcher.EnableRaisingEvents = true;
            }
        }

        /// <summary>해당 달에 연 문서들, 최근 것부터.</summary>
        public List<DocItem> FilesByMonth(DateTime date)
        {
            lock (itemsLock)
            {
                // Matches on year and month only; the day and time of date are ignored.
                return Latest(items.Values.Where(x => x.LastModified.Year == date.Year && x.LastModified.Month == date.Month));
            }
        }

        /// <summary>이름에 검색어가 들어 있는 문서들 (대소문자 무시), 최근 것부터.</summary>
        public List<DocItem> FilesByKeyword(string keyword)
        {
            lock (itemsLock)
            {
                // An empty keyword matches every item, since IndexOf of an empty string returns 0.
                return Latest(items.Values.Where(x => x.Name.IndexOf(keyword, StringComparison.CurrentCultureIgnoreCase) >= 0));
            }
        }

        // 같은 문서를 가리키는 기록은 가장 최근 것 하나만
        private static List<DocItem> Latest(IEnumerable<DocItem> list)
        {
            // Example: two shortcuts to one document, modified at 9:00 and 11:00, leave only the
            // 11:00 one; the survivors are then sorted newest first.
            return list.GroupBy(x => x.OriginalPath, StringComparer.OrdinalIgnoreCase)
                .Select(g => g.OrderByDescending(x => x.LastModified).First())
                .OrderByDescending(x => x.LastModified).ToList();
        }

        private void Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Stays null for a deletion or an unreadable shortcut, and subscribers receive it as
            // null.
            DocItem item = null;
            lock (itemsLock)
            {
                RenamedEventArgs renamed = e as RenamedEventArgs;
                // A rename drops the entry under its old path; every other change drops the
                // current path first, so a changed shortcut is re-read rather than kept stale.
                items.Remove(renamed != null ? renamed.OldFullPath : e.FullPath);
                if (e.ChangeType != WatcherChangeTypes.Deleted)
                {
                    item = DocItem.FromLink(e.FullPath);
                    if (item != null)
                    {
                        items[e.FullPath] = item;
                    }
                }
            }

            // Raised after the lock is released, so subscribers do not run while holding
            // itemsLock.
            if (OnUpdate != null)
            {
                OnUpdate(item, e);
            }
        }
    }
}
