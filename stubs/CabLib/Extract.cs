// Stand-in for CabLib.dll (the cabinet extraction library the updater ships with): only the members EvriLor calls.
// It hands the cabinet to Debian's gcab, or cabextract where gcab is missing, and copies the files the caller keeps.
using System;
using System.Diagnostics;
using System.IO;

namespace CabLib
{
    public class Extract
    {
        /// <summary>
        /// This struct has no fields in this stub, so the header info IsFileCabinet gives back is
        /// always empty; the library's struct describes the cabinet's header.
        /// </summary>
        public struct kHeaderInfo
        {
        }

        public struct kCabinetFileInfo
        {
            public string s_File;        // file name
            public string s_SubFolder;   // folder inside the cabinet, '\' separated, ending with '\' ("" at the root)
            public string s_FullPath;    // where the file is written
        }

        public delegate bool delBeforeCopyFile(kCabinetFileInfo k_Info);
        public event delBeforeCopyFile evBeforeCopyFile;

        private string m_work;

        public bool IsFileCabinet(string s_File, out kHeaderInfo k_Info)
        {
            k_Info = new kHeaderInfo();
            s_File = Native(s_File);
            if (!File.Exists(s_File))
                return false;
            string output;
            return Run((Tool() == "gcab" ? "-t \"" : "-t -q \"") + s_File + "\"", out output) == 0;
        }

        public void ExtractFile(string s_CabFile, string s_Folder)
        {
            CleanUp();
            s_CabFile = Native(s_CabFile);
            s_Folder = Native(s_Folder);
            m_work = Path.Combine(Path.GetTempPath(), "cablib_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_work);
            string output;
            string args = Tool() == "gcab"
                ? "-x -C \"" + m_work + "\" \"" + s_CabFile + "\""
                : "-q -d \"" + m_work + "\" \"" + s_CabFile + "\"";
            if (Run(args, out output) != 0)
            {
                CleanUp();
                throw new Exception("Cannot extract cabinet " + s_CabFile + ": " + output.Trim());
            }

            foreach (string file in Directory.GetFiles(m_work, "*", SearchOption.AllDirectories))
            {
                string rel = file.Substring(m_work.Length + 1).Replace('/', '\\');
                kCabinetFileInfo info = new kCabinetFileInfo();
                info.s_File = Path.GetFileName(file);
                info.s_SubFolder = rel.Substring(0, rel.Length - info.s_File.Length);
                info.s_FullPath = Path.Combine(s_Folder, Native(rel));

                delBeforeCopyFile handler = evBeforeCopyFile;
                if (handler != null && !handler(info))
                    continue;

                Directory.CreateDirectory(Path.GetDirectoryName(info.s_FullPath));
                File.Copy(file, info.s_FullPath, true);
            }
            CleanUp();
        }

        public void CleanUp()
        {
            if (m_work != null && Directory.Exists(m_work))
                Directory.Delete(m_work, true);
            m_work = null;
        }

        // the tools take the platform's paths (the caller may write Windows ones)
        private static string Native(string path)
        {
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }

        private static string Tool()
        {
            foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? "/usr/bin").Split(':'))
            {
                if (File.Exists(Path.Combine(dir, "gcab")))
                    return "gcab";
            }
            return "cabextract";
        }

        private static int Run(string args, out string output)
        {
            ProcessStartInfo psi = new ProcessStartInfo(Tool(), args);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
                output = p.StandardOutput.ReadToEnd() + err.Result;
                p.WaitForExit();
                return p.ExitCode;
            }
        }
    }
}
