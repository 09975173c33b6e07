/*
 * Runs a researched update in three phases over the package list: it downloads each component's
 * cabinet into PrepareTemp\<product>, applies it through the shared Rollback, and then writes each
 * product's new Project and Delta values to the registry. Items marked Except or without a filter
 * are skipped in every phase. Download and Apply only do their work while UpdateLog.IsProgressOK
 * returns true, but the resume point and progress are recorded either way. User abort is checked
 * before each component in the first two phases.
 */
using System.Collections;
using EvriLor.Update.UpdateControl.Filter;
using EvriLor.Update.UpdateControl.Filter.Delta;
using EvriLor.Update.UpdateControl.Protocol;
using EvriLor.Update.UpdateControl.Util;

namespace EvriLor.Update.UpdateControl.Core
{
    // 리서치한 목록의 구성요소를 내려받고(Download) 설치 경로에 반영한다(Apply).
    // 단계마다 업데이트 로그에 재개 지점을 남겨, 중지 후 다시 시작하면 끝난 단계는 건너뛴다.
    class CoreRunUpdate : CoreCommon
    {
        /// <summary>
        /// Supplied by the caller and shared by every component's Apply and by the registry backups
        /// in the final phase.
        /// </summary>
        private readonly Rollback m_rollback;

        public CoreRunUpdate(Rollback rollback)
        {
            m_rollback = rollback;
        }

        // 지난 내려받기/반영이 끝나지 않았으면 목록을 다시 리서치해야 한다.
        public bool IsPreliminaryResearch()
        {
            return UpdateLog.IsAbort();
        }

        public UpdateServerResult RunUpdate(ProtocolBase protocol, ArrayList packageList, bool isAdmin)
        {
            UpdateLog.WriteLog(true, "DEBUG: Entering CoreRunUpdate.RunUpdate()", UpdateServerResult.OK);
            // Returns before any log phase is set, so an empty list leaves UpdateLog untouched.
            if (protocol == null || packageList.Count == 0)
                return UpdateServerResult.NO_Complete;

            // AddBackslash makes the concatenation below yield folders such as
            // <temp>\PrepareTemp\.
            string tempPath = Path.GetDownloadTempPath();
            Path.AddBackslash(ref tempPath);
            string prepareTemp = tempPath + @"PrepareTemp\";
            string installTemp = tempPath + @"PrepareInstallTemp\";

            // Total component count over the included items, used as the divisor in both phases.
            // Example: items with 3 and 1 components give 4, so each component adds 25 percent.
            // The division only runs inside the loops, so it never divides by zero.
            int total = 0;
            foreach (UpdateItem item in packageList)
            {
                if (item.Except == false && item.GetFilter() != null)
                    total += item.GetFilter().GetProductList().Count;
            }

            // 1. 내려받기
            UpdateLog.SetAction(UpdateLog.LogAction.Download);
            int done = 0;
            foreach (UpdateItem item in packageList)
            {
                if (item.Except == true || item.GetFilter() == null)
                    continue;
                // The protocol is pointed at this item's CDN and key, with no subdirectory, before
                // any of its components is downloaded.
                protocol.SetCDN(item.GetCDN());
                protocol.SetKey(item.GetKey());
                protocol.SetSubDirectory(string.Empty);
                foreach (DeltaProductItem product in item.GetFilter().GetProductList())
                {
                    if (IsAbortedRun())
                        return UpdateServerResult.Error_UserAbort;
                    if (UpdateLog.IsProgressOK())
                    {
                        // Each product gets its own download folder, which Apply reads from later.
                        UpdateServerResult result = product.Download(protocol, prepareTemp + item.GetProduct());
                        if (result != UpdateServerResult.OK)
                        {
                            UpdateLog.WriteLog(false, string.Format("Download {0} {1}", item.GetProduct(), product.GetProductName()), result);
                            return result;
                        }
                    }
                    // Records the product and component for the list written once all downloads
                    // are done.
                    UpdateLog.SetUpdateProductList(item.GetProduct(), product.GetProductName());
                    UpdateLog.WriteLogResumePoint(true, string.Format("Download {0} {1}", item.GetProduct(), product.GetProductName()), UpdateServerResult.OK);
                    UpdatePage.DownloadProgressValue = ++done * 100.0 / total;
                }
            }
            UpdateLog.WriteUpdateProductList();

            // 2. 반영
            UpdateLog.SetAction(UpdateLog.LogAction.Apply);
            // Reset so the apply progress climbs from zero again.
            done = 0;
            foreach (UpdateItem item in packageList)
            {
                if (item.Except == true || item.GetFilter() == null)
                    continue;
                foreach (DeltaProductItem product in item.GetFilter().GetProductList())
                {
                    if (IsAbortedRun())
                        return UpdateServerResult.Error_UserAbort;
                    if (UpdateLog.IsProgressOK())
                    {
                        // Extraction goes through installTemp, and the files Apply replaces are
                        // backed up in m_rollback.
                        UpdateServerResult result = product.Apply(m_rollback, prepareTemp + item.GetProduct(), installTemp);
                        if (result != UpdateServerResult.OK)
                        {
                            UpdateLog.WriteLog(false, string.Format("Apply {0} {1}", item.GetProduct(), product.GetProductName()), result);
                            return result;
                        }
                    }
                    UpdateLog.WriteLogResumePoint(true, string.Format("Apply {0} {1}", item.GetProduct(), product.GetProductName()), UpdateServerResult.OK);
                    UpdatePage.ApplyProgressValue = ++done * 100.0 / total;
                    // Shows the check mark for the component that has just been applied.
                    UpdatePage.CheckImageVisible = product.GetProductName();
                }
            }

            // 3. 제품의 새 버전
            UpdateLog.SetAction(UpdateLog.LogAction.Finalize);
            foreach (UpdateItem item in packageList)
            {
                if (item.Except == true || item.GetFilter() == null)
                    continue;
                string key = RegistryConfig.GetUpdateKeyPath(item.GetProduct());
                // Builds <temp>\<product>\<product>.cab, the file whose Main/VersionInfo values
                // become the product's new version.
                string xmlPath = Path.AddBackslash(Path.AddBackslash(Path.GetDownloadTempPath()) + item.GetProduct()) + item.GetProduct() + ".cab";
                // Backed up before overwriting so a rollback can restore the previous product
                // version.
                m_rollback.BackupRegistry(key, "Project");
                m_rollback.BackupRegistry(key, "Delta");
                // CreateSubKey creates the product key if it is missing, which needs write access
                // to HKLM.
                using (Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key))
                {
                    reg.SetValue("Project", XmlManager.getAttribute("Main/VersionInfo", "Project", xmlPath));
                    reg.SetValue("Delta", XmlManager.getAttribute("Main/VersionInfo", "Delta", xmlPath));
                }
                UpdateLog.WriteLog(true, string.Format("Update {0} done", item.GetProduct()), UpdateServerResult.OK);
            }

            // Marked Done only after every product has its new version written.
            UpdateLog.SetAction(UpdateLog.LogAction.Done);
            UpdateLog.WriteLog(true, "DEBUG: Leaving CoreRunUpdate.RunUpdate()", UpdateServerResult.OK);
            return UpdateServerResult.OK;
        }
    }
}
