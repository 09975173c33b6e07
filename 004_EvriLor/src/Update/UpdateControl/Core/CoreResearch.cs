/*
 * Builds the list of update packages for installed items and collects the notice URLs shown to the
 * user. GetUpdateList first reloads the installed items and lets IsLatestAllAndRemove mark which
 * are current and which to drop. For each remaining outdated item it builds a package with
 * MakeUpdateList_Simple, gets or creates a filter, points the shared m_protocol at that package's
 * CDN and key, and prepares the filter. Packages whose filter yields products are collected; a
 * self-update package replaces the whole list and ends the scan. SetProtocol must run before
 * GetUpdateList or GetUpdateInfo, since both read m_protocol.
 */
using System;
using System.Collections;
using EvriLor.Update.UpdateControl.Filter;
using EvriLor.Update.UpdateControl.Protocol;
using EvriLor.Update.UpdateControl.Util;

namespace EvriLor.Update.UpdateControl.Core
{
    internal class CoreResearch : CoreCommon
    {
        /// <summary>
        /// Reloaded from GetInstalledInfo on every GetUpdateList call, then pruned of the items
        /// IsLatestAllAndRemove flags for removal.
        /// </summary>
        private ArrayList m_installed = null;
        /// <summary>
        /// Shared protocol whose CDN, key and subdirectory are overwritten for each item; it is
        /// null until SetProtocol runs, so earlier calls throw NullReferenceException.
        /// </summary>
        private ProtocolBase m_protocol = null;
        /// <summary>
        /// Set when any filter Prepare returns OK_Delay and reset before each scan; it turns an
        /// empty result into OK_Delay instead of Success_No_Update.
        /// </summary>
        private bool m_network_fail = false;

        public void SetProtocol(ProtocolBase protocol)
        {
            this.m_protocol = protocol;
        }

        /// <summary>
        /// Appends to the caller's PackageList, which is cleared only for a self-update, and
        /// returns a status for the whole scan.
        /// </summary>
        public UpdateServerResult GetUpdateList(ProtocolBase protocol, ref ArrayList PackageList, ref string updateXmlPath)
        {
            UpdateLog.WriteLog(true, "DEBUG: Entering CoreResearch.GetUpdateList()", UpdateServerResult.OK);
            // Abort is checked before any work, again before each filter is prepared, and once
            // more before the final result is returned.
            if (IsAbortedRun())
            {
                return UpdateServerResult.Error_UserAbort;
            }
            this.m_installed = GetInstalledInfo();
            UpdateServerResult result;
            int serverVersionChecked = 0;
            bool localVersionChecked = false;
            ArrayList toBeRemoved = new ArrayList();
            result = IsLatestAllAndRemove(protocol, this.m_installed, ref serverVersionChecked, ref localVersionChecked, ref toBeRemoved);

            // Remove items that arent as expected
            // Done on another loop so there isnt item access problems
            foreach (UpdateItem tobedeleted in toBeRemoved)
            {
                // Null entries are skipped; removing an item the list does not hold leaves it
                // unchanged.
                if (tobedeleted != null)
                {
                    this.m_installed.Remove(tobedeleted);
                }
            }

            // Only OK and OK_Delay go on to build the list; any other result from
            // IsLatestAllAndRemove falls through and is returned unchanged.
            switch (result)
            {
                case UpdateServerResult.OK:
                case UpdateServerResult.OK_Delay:
                    // This branch returns Success_No_Update without preparing any filter and
                    // leaves PackageList untouched.
                    if (localVersionChecked)
                    {
                        UpdateLog.WriteLog(true, "DEBUG: Leaving CoreResearch.GetUpdateList() result success_no_update", UpdateServerResult.OK);
                        return UpdateServerResult.Success_No_Update;
                    }
                    this.m_network_fail = false;
                    foreach (UpdateItem item in this.m_installed)
                    {
                        // Only items whose update version string equals "11.0" and which are not
                        // flagged latest are processed; all others are skipped silently.
                        if (item.GetUpdateVersion() == "11.0" && item.m_isLatest == false)
                        {
                            UpdateItem package = null;
                            result = this.MakeUpdateList_Simple(item, ref package, protocol);
                            // Any failure here raises an error event and ends the whole scan;
                            // packages already added stay in PackageList.
                            if (result != UpdateServerResult.OK)
                            {
                                UpdateLog.WriteLog("MakeUpdateList Fail", result);
                                EventManager.GetInstance().RaiseNotifyEvent(result, UpdateControlEventArgs.States.Error);
                                return result;
                            }
                            else if (package != null)
                            {
                                UpdateLog.WriteLog("MakePackage Success", package.GetName());
                                // package is the same object as item after SetInfoFromXml has run
                                // on it, so this reads the flag as it stands after that call.
                                if (package.m_isLatest == false)
                                {
                                    if (IsAbortedRun())
                                    {
                                        return UpdateServerResult.Error_UserAbort;
                                    }
                                    // A filter already attached to the package is reused; if none
                                    // exists and none can be created, only this item is skipped.
                                    FilterInterface filter = package.GetFilter();
                                    if (filter == null)
                                    {
                                        filter = this.CreateFilter(this.m_protocol, package);
                                        if (filter == null)
                                        {
                                            UpdateLog.WriteLog("DEBUG: in CoreResearch.GetUpdateList(). Cannot create engine", item.GetProduct());
                                            continue;
                                        }
                                    }
                                    // The filter receives the shared protocol, so its CDN and key
                                    // must be switched to this package before Prepare.
                                    this.m_protocol.SetCDN(package.GetCDN());
                                    this.m_protocol.SetKey(package.GetKey());
                                    result = filter.Prepare(this.m_protocol);
                                    // A failed Prepare is only logged, and the scan continues; the
                                    // final block replaces this result. For example, if one
                                    // package returns OK_Delay and another has no products, the
                                    // list stays empty and OK_Delay is returned.
                                    if (result != UpdateServerResult.OK)
                                    {
                                        if (result == UpdateServerResult.OK_Delay)
                                        {
                                            UpdateLog.WriteLog(string.Format("DEBUG: in CoreResearch.GetUpdateList(). result == UpdateServerResult.OK_Delay", package.GetProduct()), result);
                                            this.m_network_fail = true;
                                        }
                                        UpdateLog.WriteLog(string.Format("Invalid update product ({0})", package.GetProduct()), result);
                                    }
                                    else
                                    {
                                        // A successful Prepare with no products means nothing to
                                        // install for this package, so it is not added.
                                        if (filter.GetProductList().Count == 0)
                                        {
                                            UpdateLog.WriteLog(string.Format("No update product ({0})", package.GetProduct()), filter.GetProductList().Count);
                                        }
                                        else
                                        {
                                            PackageList.Add(package);
                                            UpdateLog.WriteLog("Add update list", package.GetProduct());

                                            // A self-update leaves the list holding only this
                                            // package, and break stops the loop, so later items
                                            // are never examined.
                                            if (filter.GetSelfUpdate())
                                            {
                                                result = UpdateServerResult.OK_SelfUpdate;

                                                PackageList.Clear();
                                                UpdateLog.WriteLog("Clear update list", result);

                                                PackageList.Add(package);
                                                UpdateLog.WriteLog(string.Format("Add SelfUpdate product ({0})", package.GetProduct()), filter.GetProductList().Count);
                                                if (filter.GetOnlySelfUpdate())
                                                {
                                                    result = UpdateServerResult.OK_OnlySelfUpdate;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // OK_SelfUpdate and OK_OnlySelfUpdate pass through unchanged; every other
                    // outcome is remapped from the list size and the network flag.
                    if ((result != UpdateServerResult.OK_SelfUpdate) && (result != UpdateServerResult.OK_OnlySelfUpdate))
                    {
                        if (PackageList.Count > 0)
                        {
                            result = UpdateServerResult.OK;
                        }
                        else if (this.m_network_fail)
                        {
                            UpdateLog.WriteLog(true, "DEBUG: in CoreResearch.GetUpdateList(). this.m_network_fail == true. Returning UpdateServerResult.OK_Delay", UpdateServerResult.OK);
                            result = UpdateServerResult.OK_Delay;
                        }
                        else
                        {
                            UpdateLog.WriteLog(true, "DEBUG: in CoreResearch.GetUpdateList(). m_network_fail == false. Returning UpdateServerResult.Success_No_Update", UpdateServerResult.OK);
                            result = UpdateServerResult.Success_No_Update;
                        }

                        if (result == UpdateServerResult.Success_No_Update)
                        {
                            UpdateLog.WriteLog(true, "DEBUG: in CoreResearch.GetUpdateList(). PackageList.Count == 0", UpdateServerResult.OK);
                        }
                    }
                    // An abort at this point overrides even a non-empty package list.
                    if (IsAbortedRun())
                    {
                        return UpdateServerResult.Error_UserAbort;
                    }
                    UpdateLog.WriteLog(true, "DEBUG: Leaving CoreResearch.GetUpdateList()", UpdateServerResult.OK);
                    return result;
            }
            UpdateLog.WriteLog(true, "DEBUG: Leaving CoreResearch.GetUpdateList() result != ok, ok_delay", UpdateServerResult.OK);
            return result;
        }

        /// <summary>
        /// A null info is left as is; otherwise three notice URLs are looked up by key through
        /// m_protocol.
        /// </summary>
        public void GetUpdateInfo(ref UpdateInfo info)
        {
            if (info == null)
            {
                return;
            }
            else
            {
                string url = "http://www.vendor.example/viewer/netffice/index.html";
                string frontNoticeUrl = "";
                string selectNoticeUrl = "";
                string endNoticeUrl = "";

                string filename = "";
                int timeOut = 0;
                // filename and timeOut are shared scratch outputs, overwritten by each lookup and
                // then discarded.
                this.m_protocol.GetCDN("FrontNotice", ref frontNoticeUrl, ref filename, ref timeOut);
                this.m_protocol.GetCDN("SelectNotice", ref selectNoticeUrl, ref filename, ref timeOut);
                this.m_protocol.GetCDN("EndNotice", ref endNoticeUrl, ref filename, ref timeOut);

                // The front notice gets the fixed url above, while its URL field comes from the
                // CDN lookup.
                info.SetFrontNotice(url);
                info.SetFrontNoticeUrl(frontNoticeUrl);
                info.SetSelectNoticeUrl(selectNoticeUrl);
                info.SetEndNoticeUrl(endNoticeUrl);
            }
        }

        /// <summary>
        /// Returns NO and leaves package null when no filter can be created; otherwise loads the
        /// item's details and hands back the item itself as the package.
        /// </summary>
        private UpdateServerResult MakeUpdateList_Simple(UpdateItem item, ref UpdateItem package, ProtocolBase protocol)
        {
            string localXmlPath = string.Empty;
            // Resets the subdirectory on the shared protocol before CreateFilter, so every item
            // starts with an empty one.
            this.m_protocol.SetSubDirectory(string.Empty);
            FilterInterface filter = CreateFilter(this.m_protocol, item, out localXmlPath);
            if (filter == null)
            {
                UpdateLog.WriteLog("DEBUG: in CoreResearch.MakeUpdateList(). Cannot create engine", item.GetProduct());
                return UpdateServerResult.NO;
            }
            // Set here for this item; GetUpdateList sets them again from the package before
            // calling Prepare.
            this.m_protocol.SetCDN(item.GetCDN());
            this.m_protocol.SetKey(item.GetKey());
            // Reads the item's fields from the local XML path that CreateFilter returned.
            item.SetInfoFromXml(localXmlPath);
            package = item;

            return UpdateServerResult.OK;
        }
    }
}
