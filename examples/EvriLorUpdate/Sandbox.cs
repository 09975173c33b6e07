// A private machine for the update engine: the registry (Mono's file-backed one) points into one folder, the products
// are "installed" there, and the stand-in update server publishes newer versions from it. The engine's own temp folder
// (Util.Path.GetDownloadTempPath) is emptied on Reset.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.Win32;
using EvriLor.Update.UpdateControl;

namespace EvriLor.UpdateExample
{
    /// <summary>
    /// One component of a product, shared by Install and Publish: Name is both the registry subkey
    /// under the product and the cabinet's base name, and Title falls back to Name wherever it is
    /// written.
    /// </summary>
    public class Part
    {
        public string Name;             // component (registry key, cabinet name)
        public string Title;            // shown name
        public string Project = "1";
        /// <summary>
        /// Must be set before Install, since RegistryKey.SetValue throws on a null value; in
        /// Publish it becomes the last part of NewVersion and the number after "Delta" in End.
        /// </summary>
        public string Delta;
        /// <summary>
        /// Show and SelfUpdate only reach the published XML, as "True" or "False"; Install ignores
        /// them.
        /// </summary>
        public bool Show = true;
        public bool SelfUpdate = false;
        public string Execute;          // Main/Execute Path of a self-update component
        /// <summary>
        /// Relative path (backslashes allowed) to text content; Install writes these under
        /// InstallPath, and Publish packs them into the component's cabinet as UTF-8.
        /// </summary>
        public Dictionary<string, string> Files = new Dictionary<string, string>();
    }

    /// <summary>
    /// Owns one root folder with the server's data, the install folder and the registry file store;
    /// Dispose stops the server and removes the registry keys it wrote.
    /// </summary>
    public class Sandbox : IDisposable
    {
        public readonly string Root;
        public readonly string Data;        // the server's data folder
        public readonly string InstallPath;
        /// <summary>
        /// Null until StartServer runs; Install then writes port 1 into the Server value.
        /// </summary>
        public UpdateServer.StandInServer Server;

        // Mono reads MONO_REGISTRY_PATH once, at the first use of the registry: when the process has used it before, the
        // machine's own store is used, and Dispose leaves that as it found it.
        public Sandbox(string root)
        {
            Root = root;
            Data = Path.Combine(root, "server");
            InstallPath = Path.Combine(root, "install");
            // Set before Reset, whose DeleteSubKeyTree is this class's first use of the registry.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
            Reset();
        }

        // an empty machine and an empty server
        public void Reset()
        {
            foreach (string folder in new[] { Data, InstallPath, EvriLor.Update.UpdateControl.Util.Path.GetDownloadTempPath() })
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
            // Publish writes its cabinets below Data/files, so this folder has to exist again
            // after the delete.
            Directory.CreateDirectory(Path.Combine(Data, "files"));
            Directory.CreateDirectory(InstallPath);
            // Passing false lets Reset run on a registry that has no update key yet, instead of
            // throwing.
            Registry.LocalMachine.DeleteSubKeyTree(Constants.HKLM_UPDATE, false);
            // Static state of the log and the page outlives each run, so it is cleared here;
            // otherwise a previous run's answer, dialogs, checked items, progress callback or step
            // would carry into the next one.
            UpdateLog.Clear();
            UpdatePage.Answer = null;
            UpdatePage.ApplyProgress = null;
            UpdatePage.Dialogs.Clear();
            UpdatePage.CheckedItems.Clear();
            UpdatePage.CurrentUpdateStep = UpdatePage.UpdateStepSave = UpdatePage.UpdateStepEnum.None;
            UpdatePage.IsAlreadyAbortCheck = false;
        }

        /// <summary>
        /// Call this before Install, because Install reads Server.Port when it writes the Server
        /// value.
        /// </summary>
        public int StartServer()
        {
            Server = new UpdateServer.StandInServer(Data);
            return Server.Start(0);
        }

        // the update key pointing at the server, and a product installed at a version with its components
        public void Install(string product, string title, string project, string delta, params Part[] parts)
        {
            using (RegistryKey update = Registry.LocalMachine.CreateSubKey(Constants.HKLM_UPDATE))
            {
                update.SetValue("Protocol", "tcp");
                update.SetValue("Server", "127.0.0.1:" + (Server != null ? Server.Port : 1));
                using (RegistryKey key = update.CreateSubKey(product))
                {
                    key.SetValue("UpdateVersion", "11.0");
                    key.SetValue("Project", project);
                    key.SetValue("Delta", delta);
                    key.SetValue("ProductName", title);
                    // Every product installed by this sandbox points at the same InstallPath.
                    key.SetValue("Path", InstallPath);
                    foreach (Part part in parts)
                    {
                        using (RegistryKey sub = key.CreateSubKey(part.Name))
                        {
                            sub.SetValue("Project", part.Project);
                            sub.SetValue("Delta", part.Delta);
                            sub.SetValue("Name", part.Title ?? part.Name);
                        }
                        foreach (KeyValuePair<string, string> file in part.Files)
                            WriteFile(Path.Combine(InstallPath, file.Key.Replace('\\', '/')), file.Value);
                    }
                }
            }
        }

        // the server's newest version of a product: its version line, <Product>.cab with the keyed XML, and a cabinet per component
        public void Publish(string product, string title, string project, string delta, string key, params Part[] parts)
        {
            // Product "Viewer", project "1" and delta "2" give "delta/Viewer/1_2".
            string cdn = "delta/" + product + "/" + project + "_" + delta;
            // Each call appends one line, for example "Viewer=1;2;k;delta/Viewer/1_2", so
            // publishing the same product twice leaves two lines.
            File.AppendAllText(Path.Combine(Data, "products.txt"), string.Format("{0}={1};{2};{3};{4}\n", product, project, delta, key, cdn));
            string folder = Path.Combine(Data, "files", cdn);
            Directory.CreateDirectory(folder);

            StringBuilder xml = new StringBuilder();
            xml.AppendFormat("<Main><VersionInfo Version=\"110\" Name=\"{0}\" Package=\"{1}\" Project=\"{2}\" Delta=\"{3}\"/><Product>", title, product, project, delta);
            foreach (Part part in parts)
            {
                // Size counts characters, not bytes: a file "héllo" counts 5, although its UTF-8
                // form is 6 bytes.
                long size = 0;
                foreach (string content in part.Files.Values)
                    size += content.Length;
                // Project "1" and Delta "3" give NewVersion="1.0.3" and End="Delta3".
                xml.AppendFormat("<{0} Name=\"{1}\" NewVersion=\"{2}.0.{3}\" UpdateInfo=\"{1} update\" Project=\"{2}\" End=\"Delta{3}\" Size=\"{4}\" Show=\"{5}\" SelfUpdate=\"{6}\"/>",
                    part.Name, part.Title ?? part.Name, part.Project, part.Delta, size, part.Show ? "True" : "False", part.SelfUpdate ? "True" : "False");

                // This is a dictionary, so a Files entry named "<Name>.xml" is replaced by the
                // keyed Execute XML below.
                Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
                foreach (KeyValuePair<string, string> file in part.Files)
                    entries[file.Key] = Encoding.UTF8.GetBytes(file.Value);
                if (part.Execute != null)
                    entries[part.Name + ".xml"] = Protect(string.Format("<Main><Execute Path=\"{0}\" Para=\"\" SelfUpdate=\"False\"/></Main>", part.Execute), key);
                MakeCabinet(Path.Combine(folder, part.Name + ".cab"), entries);
            }
            xml.Append("</Product></Main>");
            // The product's cabinet holds a single entry, <product>.xml, keyed like the Execute
            // XML.
            MakeCabinet(Path.Combine(folder, product + ".cab"), new Dictionary<string, byte[]> { { product + ".xml", Protect(xml.ToString(), key) } });
        }

        // the XML as the product keeps it: each byte XORed with the key's bytes in turn
        public static byte[] Protect(string xml, string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(xml);
            byte[] k = Encoding.UTF8.GetBytes(key);
            // With key "ab", bytes 0, 1, 2 are XORed with 'a', 'b', 'a'. Applying it again
            // restores the text. The key must not be empty, because i % 0 throws
            // DivideByZeroException.
            for (int i = 0; i < data.Length; i++)
                data[i] ^= k[i % k.Length];
            return data;
        }

        public static void MakeCabinet(string cabinet, Dictionary<string, byte[]> entries)
        {
            // gcab runs with staging as its working directory, so cabinet must be an absolute
            // path; a relative one would be created inside staging and deleted with it.
            string staging = Path.Combine(Path.GetTempPath(), "cab_" + Guid.NewGuid().ToString("N"));
            StringBuilder args = new StringBuilder("-c \"" + cabinet + "\"");
            foreach (KeyValuePair<string, byte[]> entry in entries)
            {
                // Backslashes become '/', so "sub\\a.txt" is staged in a subfolder and passed to
                // gcab under that relative name.
                string name = entry.Key.Replace('\\', '/');
                string file = Path.Combine(staging, name);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, entry.Value);
                args.Append(" \"" + name + "\"");
            }
            ProcessStartInfo psi = new ProcessStartInfo("gcab", args.ToString()) { UseShellExecute = false, WorkingDirectory = staging };
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                // A nonzero exit code from gcab becomes an exception; the caller gets no cabinet.
                if (p.ExitCode != 0)
                    throw new InvalidOperationException("gcab failed for " + cabinet);
            }
            Directory.Delete(staging, true);
        }

        /// <summary>
        /// Returns null rather than throwing when the file is absent, so callers can test whether
        /// an update removed or added it.
        /// </summary>
        public string ReadInstalled(string relative)
        {
            string file = Path.Combine(InstallPath, relative.Replace('\\', '/'));
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        /// <summary>
        /// Gives null both when the subkey is missing and when the value is not a string (a DWORD,
        /// for example), because of the "as string" cast.
        /// </summary>
        public static string RegValue(string subKey, string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Constants.HKLM_UPDATE + "\\" + subKey))
                return key == null ? null : key.GetValue(name) as string;
        }

        private static void WriteFile(string file, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
        }

        /// <summary>
        /// Stops the server, then removes the update key, then the two parent keys, inner one
        /// first, each only if it is now empty; the break means the outer key is never removed
        /// while the inner one is missing or still has content.
        /// </summary>
        public void Dispose()
        {
            if (Server != null)
                Server.Dispose();
            Registry.LocalMachine.DeleteSubKeyTree(Constants.HKLM_UPDATE, false);
            foreach (string parent in new[] { @"SOFTWARE\Talretec\Shared", @"SOFTWARE\Talretec" })
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(parent))
                {
                    if (key == null || key.SubKeyCount > 0 || key.ValueCount > 0)
                        break;
                }
                Registry.LocalMachine.DeleteSubKey(parent, false);
            }
        }
    }
}
