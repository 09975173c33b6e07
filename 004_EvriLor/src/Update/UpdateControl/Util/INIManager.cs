/*
 * Reads and writes INI files under one process-wide lock. Read parses a file into ordered section,
 * key and value rows. GetString scans those rows, and SetString edits or inserts a row and
 * rewrites the whole file through Write. Each call re-reads the file, so no state is kept between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace EvriLor.Update.UpdateControl.Util
{
    // INI 파일 읽기/쓰기 ([섹션] 아래 키=값). 섹션과 키 이름은 대소문자를 가리지 않는다.
    public class INIManager
    {
        /// <summary>
        /// One lock for all files, so concurrent reads and rewrites within the process never
        /// interleave.
        /// </summary>
        private static readonly object s_lock = new object();

        public static string GetString(object section, object key, string defaultValue, string file)
        {
            lock (s_lock)
            {
                foreach (string[] entry in Read(file))
                {
                    // The first matching row wins. Section-header rows have a null key and never
                    // match a key lookup.
                    if (Same(entry[0], section.ToString()) && Same(entry[1], key.ToString()))
                        return entry[2];
                }
                return defaultValue;
            }
        }

        public static int GetInt(object section, object key, int defaultValue, string file)
        {
            int value;
            // A missing or non-numeric value returns defaultValue; for example, "12" gives 12 and
            // "" gives the default.
            return int.TryParse(GetString(section, key, string.Empty, file), out value) ? value : defaultValue;
        }

        public static void SetString(string section, string key, string value, string file)
        {
            lock (s_lock)
            {
                // CR and LF become spaces so the value stays on one line; otherwise the next Read
                // would split it.
                value = (value ?? string.Empty).Replace("\r", " ").Replace("\n", " ");
                List<string[]> entries = Read(file);
                int last = -1;
                for (int i = 0; i < entries.Count; i++)
                {
                    if (!Same(entries[i][0], section))
                        continue;
                    // last tracks the final row of the section, so a new key goes at the end of
                    // that section rather than the end of the file.
                    last = i;
                    if (Same(entries[i][1], key))
                    {
                        entries[i][2] = value;
                        Write(entries, file);
                        return;
                    }
                }
                // With rows [A], A.x=1, [B], setting A.y inserts at index 2, before [B]. If the
                // section doesn't exist, the row is appended and Write emits its header.
                entries.Insert(last < 0 ? entries.Count : last + 1, new string[] { section, key, value });
                Write(entries, file);
            }
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        // 섹션, 키, 값의 목록 (파일 순서). 키가 없는 섹션 줄은 키 null 로 둔다.
        private static List<string[]> Read(string file)
        {
            List<string[]> entries = new List<string[]>();
            if (!File.Exists(file))
                return entries;
            string section = string.Empty;
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Only the surrounding line is trimmed, so spaces inside the brackets stay
                    // part of the section name.
                    section = line.Substring(1, line.Length - 2);
                    entries.Add(new string[] { section, null, null });
                    continue;
                }
                int eq = line.IndexOf('=');
                // Lines without a key before "=" and lines starting with ";" are dropped, so
                // SetString's rewrite loses comments. Keys are trimmed; values keep any spaces
                // after "=".
                if (eq > 0 && !line.StartsWith(";"))
                    entries.Add(new string[] { section, line.Substring(0, eq).Trim(), line.Substring(eq + 1) });
            }
            return entries;
        }

        private static void Write(List<string[]> entries, string file)
        {
            StringBuilder sb = new StringBuilder();
            string section = null;
            foreach (string[] entry in entries)
            {
                // A header is written whenever the section changes, so empty sections survive as
                // bare headers.
                if (section == null || !Same(section, entry[0]))
                {
                    section = entry[0];
                    sb.Append('[').Append(section).Append("]\r\n");
                }
                if (entry[1] != null)
                    sb.Append(entry[1]).Append('=').Append(entry[2]).Append("\r\n");
            }
            File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
        }
    }
}
