/*
 * Records each change made while applying an update so it can be undone. Backup and BackupRegistry
 * must be called before a file or registry value is changed, and each appends one line to the
 * temporary record. ClearTmpRec moves that record into the permanent one, and RecoverRecFile does
 * the same for a record left behind by a crash. DoRollback replays all recorded lines newest
 * first, then deletes the whole Rollback folder, file copies included.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace EvriLor.Update.UpdateControl
{
    // 반영하며 바꾼 파일과 레지스트리 값을 되돌린다.
    // 반영 중에는 <임시 폴더>\Rollback\Rollback.rec.tmp 에 한 줄씩 적고, 반영이 끝나면(ClearTmpRec) Rollback.rec 으로 옮긴다.
    // 시작할 때 .tmp 가 남아 있으면 반영 중에 비정상 종료된 것이다.
    //   F<tab>대상<tab>보관본   : 있던 파일 (보관본으로 되돌림)
    //   N<tab>대상              : 새로 생긴 파일 (지움)
    //   R<tab>키<tab>이름<tab>값 : 레지스트리 값 (값이 없던 것은 V 대신 - 로 시작)
    public class Rollback
    {
        private readonly string m_folder;
        private readonly string m_recFile;
        private readonly string m_tmpFile;

        public Rollback(string tempPath)
        {
            m_folder = System.IO.Path.Combine(tempPath, "Rollback");
            m_recFile = System.IO.Path.Combine(m_folder, "Rollback.rec");
            m_tmpFile = m_recFile + ".tmp";
        }

        public void Backup(string target)
        {
            if (File.Exists(target))
            {
                // Each copy gets a GUID name (format "N", 32 hex digits), so backing up the same
                // target twice keeps both copies.
                string copy = System.IO.Path.Combine(m_folder, Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(m_folder);
                File.Copy(target, copy, true);
                // The record is written only after the copy succeeded, so every F line points to
                // an existing copy.
                Write("F\t" + target + "\t" + copy);
            }
            else
            {
                Write("N\t" + target);
            }
        }

        public void BackupRegistry(string keyPath, string name)
        {
            object value = null;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                if (key != null)
                    value = key.GetValue(name);
            }
            // A present value is stored as "V" followed by its ToString text. A missing value or
            // key gives "-", which DoRollback turns into deleting the value.
            Write("R\t" + keyPath + "\t" + name + "\t" + (value == null ? "-" : "V" + value));
        }

        // 비정상 종료로 남은 기록이 있으면 되돌릴 기록으로 옮기고 true
        public bool RecoverRecFile()
        {
            if (!File.Exists(m_tmpFile))
                return false;
            // Leftover lines become part of Rollback.rec; the caller decides whether to roll back.
            ClearTmpRec();
            return true;
        }

        public void ClearTmpRec()
        {
            if (!File.Exists(m_tmpFile))
                return;
            // Appends rather than overwrites, so lines already in Rollback.rec from earlier runs
            // are kept.
            File.AppendAllText(m_recFile, File.ReadAllText(m_tmpFile, Encoding.UTF8), Encoding.UTF8);
            File.Delete(m_tmpFile);
        }

        public void DoRollback()
        {
            // Pending tmp lines are flushed first so changes from an interrupted apply are undone
            // too.
            ClearTmpRec();
            if (!File.Exists(m_recFile))
                return;

            List<string> lines = new List<string>(File.ReadAllLines(m_recFile, Encoding.UTF8));
            // Undoing newest first means that for a file backed up twice, the older copy is
            // restored last, leaving the state from before the first change.
            lines.Reverse();
            foreach (string line in lines)
            {
                string[] f = line.Split('\t');
                try
                {
                    if (f[0] == "F")
                    {
                        File.Copy(f[2], f[1], true);
                    }
                    else if (f[0] == "N")
                    {
                        if (File.Exists(f[1]))
                            File.Delete(f[1]);
                    }
                    else if (f[0] == "R")
                    {
                        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(f[1]))
                        {
                            // "V" restores the saved text. "-" means the value didn't exist, so it
                            // is deleted, without error if it is already gone.
                            if (f[3].StartsWith("V"))
                                key.SetValue(f[2], f[3].Substring(1));
                            else
                                key.DeleteValue(f[2], false);
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failing line, such as a missing copy, denied access or too few fields, is
                    // logged and skipped so the remaining lines still roll back.
                    UpdateLog.WriteLog(false, string.Format("Rollback {0} : {1}", line, e.Message), UpdateServerResult.Not_Set);
                }
            }
            UpdateLog.WriteLog(true, "Rollback done", UpdateServerResult.OK);
            // Records and copies are removed together, so a later DoRollback finds nothing to do.
            Directory.Delete(m_folder, true);
        }

        private void Write(string line)
        {
            // The folder is created on every write because the first record may be an N or R line,
            // written before any copy exists.
            Directory.CreateDirectory(m_folder);
            File.AppendAllText(m_tmpFile, line + "\r\n", Encoding.UTF8);
        }
    }
}
