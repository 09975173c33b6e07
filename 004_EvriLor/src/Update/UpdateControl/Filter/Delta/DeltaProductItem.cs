/*
 * Wraps one component element of the product XML together with the version recorded in HKLM under
 * the product's update key and the component name. The registry Project and Delta values, joined
 * with ';', form the current version, which is compared with the XML's Project and End to decide
 * IsLatest. Download fetches <component>.cab. For a component marked Remove, Apply deletes its
 * registry version. Otherwise it extracts the cabinet and copies every file over the install path,
 * backing up each target file and registry value in Rollback first.
 */
using System;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using EvriLor.Update.UpdateControl.Protocol;
using EvriLor.Update.UpdateControl.Util;
using Path = EvriLor.Update.UpdateControl.Util.Path;

namespace EvriLor.Update.UpdateControl.Filter.Delta
{
    // 제품 XML 의 Main/Product 아래 구성요소 하나.
    // <구성요소 Name NewVersion UpdateInfo Project End="DeltaN" Size Path Show SelfUpdate Remove />
    // 서버의 <구성요소>.cab 에 설치 경로 기준의 파일이 들어 있다.
    public class DeltaProductItem : IProductItemBase
    {
        private readonly string m_product;
        private readonly string m_component;
        private readonly string m_name;
        private readonly string m_newVersion;
        private readonly string m_updateInfo;
        private readonly string m_project;
        private readonly string m_delta;
        private readonly string m_installedPath;
        private readonly long m_size;
        private readonly bool m_show;
        private readonly bool m_remove;
        private readonly bool m_selfUpdate;
        /// <summary>
        /// Null when the product is a new release or either registry value could not be read, and
        /// IsNewRelease then reports true.
        /// </summary>
        private readonly string m_currentVersion;

        // newRelease: 제품이 아직 설치되지 않았으면(UpdateItem.IsNewRelease) 구성요소도 모두 새로 설치하는 것
        public DeltaProductItem(XmlNode node, string product, string productPath, bool newRelease)
        {
            m_product = product;
            m_component = node.Name;
            m_name = XmlManager.getAttribute(node, "Name");
            m_newVersion = XmlManager.getAttribute(node, "NewVersion");
            m_updateInfo = XmlManager.getAttribute(node, "UpdateInfo");
            m_project = XmlManager.getAttribute(node, "Project");
            // End such as "Delta3" becomes "3".
            m_delta = XmlManager.getAttribute(node, "End").Replace("Delta", "");
            // A missing or non-numeric Size leaves 0, because TryParse writes 0 on failure.
            long.TryParse(XmlManager.getAttribute(node, "Size"), out m_size);
            // Shown unless the attribute is exactly "False"; Remove and SelfUpdate below need
            // exactly "True".
            m_show = XmlManager.getAttribute(node, "Show") != "False";
            m_remove = XmlManager.getAttribute(node, "Remove") == "True";
            m_selfUpdate = XmlManager.getAttribute(node, "SelfUpdate") == "True";
            // Example: product path <root> and Path "Bin" give <root>\Bin; with no product path
            // the component has no installed path.
            m_installedPath = productPath.Length == 0 ? string.Empty : Path.AddBackslash(productPath) + XmlManager.getAttribute(node, "Path");

            string project = null, delta = null;
            string key = GetRegistryPath();
            // Both values must be read, or the component counts as not installed.
            if (!newRelease && key != null && UpdateMain.RegGetString(Registry.LocalMachine, key, "Project", ref project) && UpdateMain.RegGetString(Registry.LocalMachine, key, "Delta", ref delta))
            {
                // Example: Project "7" and Delta "3" give "7;3".
                m_currentVersion = project + ";" + delta;
            }
        }

        public string GetProductName() { return m_component; }
        public string GetName() { return m_name; }
        public string GetNewVersion() { return m_newVersion; }
        public string GetUpdateInfo() { return m_updateInfo; }
        public bool IsShowItem() { return m_show; }
        public bool IsSelfUpdate() { return m_selfUpdate; }
        public string GetProject() { return m_project; }
        public string GetDelta() { return m_delta; }
        public string GetCabinetName() { return m_component + ".cab"; }

        public bool IsRemoveMark() { return m_remove; }
        public bool IsInstalled() { return m_currentVersion != null; }
        public bool IsNewRelease() { return m_currentVersion == null; }
        public string GetInstalledPath() { return m_installedPath; }
        public long GetDownloadSize() { return m_size; }

        // 설치된 버전이 XML 의 버전과 같다
        public bool IsLatest()
        {
            // Example: XML Project 7 with End "Delta3" builds "7;3", which matches that installed
            // value. A null current version never matches.
            return m_currentVersion == m_project + ";" + m_delta;
        }

        public UpdateServerResult Download(ProtocolBase protocol, string prepareFolder)
        {
            // A component being removed has nothing to download.
            if (m_remove)
                return UpdateServerResult.OK;
            // The local copy keeps the server's file name inside prepareFolder.
            return protocol.DownloadFile(GetCabinetName(), Path.AddBackslash(prepareFolder) + GetCabinetName());
        }

        // 내려받은 캐비닛을 풀어 설치 경로에 덮어쓰고, 구성요소의 버전을 레지스트리에 적는다. 바꾸기 전의 것은 rollback 에 남긴다.
        public UpdateServerResult Apply(Rollback rollback, string prepareFolder, string installTempFolder)
        {
            string key = GetRegistryPath();
            // Removal backs up and deletes only the two version values; the component key and
            // files stay.
            if (m_remove)
            {
                rollback.BackupRegistry(key, "Project");
                rollback.BackupRegistry(key, "Delta");
                // Opened writable; a missing key returns null and there is nothing to delete.
                using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(key, true))
                {
                    if (reg != null)
                    {
                        reg.DeleteValue("Project", false);
                        reg.DeleteValue("Delta", false);
                    }
                }
                return UpdateServerResult.OK;
            }

            string cabinet = Path.AddBackslash(prepareFolder) + GetCabinetName();
            string extracted = Path.AddBackslash(installTempFolder) + m_component;
            CabLib.Extract extract = new CabLib.Extract();
            CabLib.Extract.kHeaderInfo header;
            // The file is checked as a cabinet before any folder or file is touched.
            if (!extract.IsFileCabinet(cabinet, out header))
            {
                UpdateLog.WriteLog(string.Format("Error. Not a cabinet ({0})", cabinet), UpdateServerResult.Error_No_Cabinet_File);
                return UpdateServerResult.Error_No_Cabinet_File;
            }
            try
            {
                // Clears what an earlier extraction left in the folder.
                Path.RemoveDirectory(extracted, true);
                extract.ExtractFile(cabinet, extracted);
                DirectoryInfo folder = new DirectoryInfo(extracted);
                foreach (FileInfo file in folder.GetFiles("*", SearchOption.AllDirectories))
                {
                    // Example: an extracted <tmp>\Comp\sub\a.dll becomes the relative path
                    // sub\a.dll, which is then placed under the install path.
                    string target = Path.AddBackslash(m_installedPath) + file.FullName.Substring(folder.FullName.Length).TrimStart('\\', '/');
                    // Backed up before the overwrite so the rollback can restore the old file.
                    rollback.Backup(target);
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target.Replace('\\', '/')));
                    file.CopyTo(target, true);
                }
            }
            catch (Exception e)
            {
                // Files copied before the failure stay in place, and their backups are in
                // rollback.
                UpdateLog.WriteLog(string.Format("Error. Cannot apply cabinet ({0}) : {1}", cabinet, e.Message), UpdateServerResult.Error_Cannot_Apply_Cabinet);
                return UpdateServerResult.Error_Cannot_Apply_Cabinet;
            }

            // The version is written only after every file has been copied, so a failed copy
            // leaves the old version recorded.
            rollback.BackupRegistry(key, "Project");
            rollback.BackupRegistry(key, "Delta");
            using (RegistryKey reg = Registry.LocalMachine.CreateSubKey(key))
            {
                reg.SetValue("Project", m_project);
                reg.SetValue("Delta", m_delta);
                // Name is written only when missing; an existing name is kept.
                if (reg.GetValue("Name") == null)
                    reg.SetValue("Name", m_name);
            }
            return UpdateServerResult.OK;
        }

        private string GetRegistryPath()
        {
            string productKey = RegistryConfig.GetUpdateKeyPath(m_product);
            // Null when the product has no update key, and the constructor then treats the
            // component as not installed.
            return productKey == null ? null : productKey + @"\" + m_component;
        }
    }
}
