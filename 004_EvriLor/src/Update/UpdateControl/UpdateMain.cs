/*
 * Drives an update session against the update server for installed products. It picks and
 * initializes a protocol from registry settings, researches which packages need updating, and
 * checks that no running process holds files under the package or product paths. It then runs
 * download or full apply through CoreRunUpdate, reports results, rolls back and cleans the temp
 * folder. m_packageList and m_protocol are shared by nearly every method: Research fills the list,
 * and the prepare, download, update and rollback steps read it. Progress notifications from the
 * EventManager singleton are forwarded to this instance's Notify subscribers, and the m_run flag
 * only changes while events are enabled.
 */
using System;
using System.Management;
using System.Windows;
using System.Threading;
using System.Collections;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Security.Principal;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using Microsoft.Win32;

using EvriLor.Update.UpdateControl.Core;
using EvriLor.Update.UpdateControl.Util;
using EvriLor.Update.UpdateControl.Protocol;
using EvriLor.Update.UpdateControl.Filter;
using EvriLor.Update.UpdateControl;
using System.IO;
using System.Xml.Linq;
using System.Globalization;
using Path = EvriLor.Update.UpdateControl.Util.Path;


namespace EvriLor.Update.UpdateControl
{
	public class UpdateMain
	{
		/// <summary>
		/// Self-update source URI and target versions, read by SelfUpdate and passed as arguments
		/// to the self-updating executable; nothing in this class assigns them.
		/// </summary>
		static public string m_SelfUpdateUri = null;
		static public string m_SelfUpdateProject = null;
		static public string m_SelfUpdateDelta = null;

		static public string m_UtilsProject = null;
		static public string m_UtilsDelta = null;

		/// <summary>
		/// Set by IsOccurUpdate to true when every installed product is already at the latest
		/// version, and returned by GetIsLatest.
		/// </summary>
		static public bool m_No_Update = false; // 업데이트 추출전 최신버전 판단용
		static public bool m_FrontNotice = false;

		/// <summary>
		/// File name of the downloaded list cabinet in the download temp folder, from which
		/// GetInstallList reads each product's update info URI.
		/// </summary>
		private static readonly string DOWNLOAD_LISTCAB_FILENAME = "hupdate.cab";

		public static bool Netffice_Login = false;
		public static string Netffice_ID = string.Empty;
		public static bool m_IsForceUpdate = false;
		public static bool m_IsChecker = false;
		public static bool m_HasForceUpdateItem = false;

		#region - Event_Notify
		//알림을 처리하기 위해 이벤트를 발생 시킨다.
		public delegate void Event_Notify(UpdateControlEventArgs e);
		//Event_Notify 타입의 Notify 이벤트 선언
		public event Event_Notify Notify
		{
			//add 메소드로 핸들러를 추가하고
			add
			{
				// Lock-free add: take a snapshot of the current delegate, build the combined one,
				// and store it only if the field still holds the snapshot; if another thread
				// changed it in between, CompareExchange returns a different value and the loop
				// retries with the fresh value.
				Event_Notify oldHandler;
				Event_Notify newHandler;
				do
				{
					oldHandler = this.m_notify;
					newHandler = (Event_Notify)Delegate.Combine(oldHandler, value);

				} while (Interlocked.CompareExchange<Event_Notify>(ref this.m_notify, newHandler, oldHandler) != oldHandler);
			}
			//Remove 메소드로 제거할 수도 있다.
			remove
			{
				// Same compare-and-swap retry as add, but with Delegate.Remove; removing a handler
				// that is not subscribed leaves the delegate unchanged and the loop ends on the
				// first pass.
				Event_Notify oldHandler;
				Event_Notify newHandler;
				do
				{
					oldHandler = this.m_notify;
					newHandler = (Event_Notify)Delegate.Remove(oldHandler, value);

				} while (Interlocked.CompareExchange<Event_Notify>(ref this.m_notify, newHandler, oldHandler) != oldHandler);
			}
		}
		//이벤트를 처리할 핸들러
		private Event_Notify m_notify;

		/// <summary>
		/// Receives every notification raised through EventManager and re-raises it to this
		/// instance's subscribers.
		/// </summary>
		private void UpdateServer_Notify(UpdateControlEventArgs e)
		{
            // Copying the field to a local first means a concurrent removal of the last handler
            // between the null check and Invoke cannot turn the call into a null dereference.
            Event_Notify handler = this.m_notify;
            if (handler != null)
            {
                handler.Invoke(e);
            }

		}
		#endregion

		/// <summary>
		/// Update information filled by GetADUri through the researcher and exposed by
		/// GetInformation.
		/// </summary>
		private UpdateInfo m_info = new UpdateInfo();		
		#region - UpdateMain()
		/// <summary>
		/// 업데이트 메인 부분 생성자
		/// </summary>
		public UpdateMain()
		{
			// The package list must exist before Research, ProcessCatch or CheckSpace touch it; it
			// starts empty.
			m_packageList = new ArrayList();
			m_rollback = new Rollback(Path.GetDownloadTempPath());
			// Subscribes to the process-wide EventManager, so each constructed UpdateMain forwards
			// core notifications to its own Notify subscribers.
			EventManager.GetInstance().Notify += UpdateServer_Notify;

			// An aborted session's log action is kept so it can still be seen after restart;
			// otherwise the action is reset to None.
			if (UpdateLog.IsAbort() == false)
			{
				UpdateLog.SetAction(UpdateLog.LogAction.None);
			}
		}
		#endregion

		~UpdateMain()
		{
		}
		

		#region - IsAdmin()
		/// <summary>
		/// 관리자권한 유무 Check
		/// </summary>
		/// <returns>true 관라자 권한 있음, false 없음</returns>
		public bool IsAdmin()
		{
			// Checks whether the current Windows identity belongs to the built-in Administrators
			// role; RunUpdate passes this result to CoreRunUpdate.
			WindowsIdentity id = WindowsIdentity.GetCurrent();
			if (id != null)
			{
				WindowsPrincipal principal = new WindowsPrincipal(id);
				return principal.IsInRole(WindowsBuiltInRole.Administrator);
			}

			return false;
		}
		#endregion

		public UpdateServerResult IsOccurUpdate()
		{            
            // On failure the protocol is dropped, so the next SetProtocol call builds a new one
            // instead of re-initializing the failed instance.
            UpdateServerResult error = SetProtocol();
            if (error != UpdateServerResult.OK)
            {
                m_protocol = null;
                return error;
            }

			int nUpdateCount = 0;
			bool isValidate = true;

			m_oldproductList = new ArrayList();

			CoreCommon coreCommon = new CoreCommon();
			ArrayList installedInfo = GetInstalledInfo();
			// IsLatestAll compares server versions with the installed items read from the
			// registry, fills the count and the list of outdated products, and sets isValidate.
			error = coreCommon.IsLatestAll(m_protocol, installedInfo, ref nUpdateCount, ref isValidate, ref m_oldproductList);

			switch (error)
			{
				case UpdateServerResult.OK:
				case UpdateServerResult.OK_Delay:
					// OK and OK_Delay are handled alike: when isValidate comes back true the
					// session records that nothing needs updating and reports Success_No_Update
					// instead of OK.
					if (isValidate)
					{
						m_No_Update = true;
						return UpdateServerResult.Success_No_Update;
					}
					else
					{
						m_No_Update = false;
						return UpdateServerResult.OK;
					}                    
				default:
					return error;
			}
		}
		#region IsLatest
		/// <summary>
		/// Returns the flag last set by IsOccurUpdate; before that call it is false.
		/// </summary>
		public bool GetIsLatest()
		{
			return m_No_Update;

		}
		#endregion

		#region GetOldProductList
		/// <summary>
		/// Null until IsOccurUpdate has run; afterwards holds the outdated products found by
		/// IsLatestAll.
		/// </summary>
		public ArrayList GetOldProductList()
		{
			return m_oldproductList;
		}
		#endregion

		public bool IsAbortUpdate()
		{
			return UpdateLog.IsAbort();
		}

		public bool IsDownload_Background()
		{
			return UpdateLog.IsDownload_Background();
		}

        #region GetADUri
        /// <summary>
        /// Fills m_info through the researcher; the researcher only gets a protocol in
        /// Protocol_Init, so that call is expected to come first.
        /// </summary>
        public void GetADUri()
        {
            m_researcher.GetUpdateInfo(ref m_info);
        }
        #endregion

        #region - Protocol_Init()
        /// <summary>
        ///프로토콜 초기화
        /// </summary>
        /// <returns></returns>
        public UpdateServerResult Protocol_Init()
		{
			UpdateServerResult error = UpdateServerResult.Not_Set;

			// Builds or re-initializes the protocol, then hands it to the researcher and opens the
			// connection; a failed connection is reported as Error_Unknown_Update_Server rather
			// than as the protocol's own error.
			error = SetProtocol();

			UpdateLog.WriteLog("Protocol_Init", error);

			if (error == UpdateServerResult.OK)
			{
				m_researcher.SetProtocol(m_protocol);
                
				if (m_protocol.ConnectProtocol() != UpdateServerResult.OK)
				{
					error = UpdateServerResult.Error_Unknown_Update_Server;
				}
				else
					error = UpdateServerResult.OK;
			}

			return error;
		}        
        #endregion

        /// <summary>
        /// Dereferences m_protocol directly, so a successful SetProtocol through Protocol_Init,
        /// Research or IsOccurUpdate must have run first.
        /// </summary>
        public string GetEncodingKey()
        {
            return m_protocol.GetKey();
        }

        /// <summary>
        /// Reads the VersionInfo element of the list cabinet decoded with the given key and returns
        /// its name, package and a version string in the form "project;delta", for example Project
        /// "12" and Delta "3" give "12;3".
        /// </summary>
        public void UpdateListInfo(string cabPath, string encodingKey, ref string previewPackage, ref string previewProductName, ref string previewVersion)
        {
            XmlManager.addXml(cabPath, encodingKey);
            previewPackage = XmlManager.getAttribute("Main/VersionInfo", "Name", cabPath);
            previewProductName = XmlManager.getAttribute("Main/VersionInfo", "Package", cabPath);

            string project = XmlManager.getAttribute("Main/VersionInfo", "Project", cabPath);

            string delta = XmlManager.getAttribute("Main/VersionInfo", "Delta", cabPath);


            previewVersion = project + ";" + delta;
        }

        /// <summary>
        /// Adds one "Name;NewVersion;UpdateInfo" entry to previewProduct for every visible child of
        /// Main/Product whose server version differs from the version recorded in the registry for
        /// that product.
        /// </summary>
        public void UpdateListInfo(string cabPath, string encodingKey, string productName, ref ArrayList previewProduct)
        {
            XmlManager.addXml(cabPath, encodingKey);
            XmlNode mainNode = XmlManager.getNode("Main/Product", cabPath);

            XmlNodeList nodeList = mainNode.ChildNodes;

            //////////////////// Update Version Check ////////////////////
            foreach (XmlNode xmlNode in nodeList)
            {
                string show = XmlManager.getAttribute(xmlNode, "Show");
                // Only the exact text "False" hides an entry; a missing Show attribute or any
                // other value keeps it.
                if (show == "False")
                    continue;

                // 최신버전이 아닌것만 리스트에 추가한다.
                string newVersion = XmlManager.getAttribute(xmlNode, "Project") + ";" + XmlManager.getAttribute(xmlNode, "End").Replace("Delta", "");

                string currentVersion = null;
                string currentProject = null;
                string currentDelta = null;
                string Key = Constants.HKLM_UPDATE_6432NODE + @"\" + productName + @"\" + xmlNode.Name;

                string Key_32 = Constants.HKLM_UPDATE + @"\" + productName + @"\" + xmlNode.Name;

                // The 64-bit registry view is tried first, then the plain key; Project and Delta
                // must both be found in the same key, and thanks to short-circuiting a missing
                // Project skips the Delta read.
                if (RegGetString(Registry.LocalMachine, Key, "Project", ref currentProject) && RegGetString(Registry.LocalMachine, Key, "Delta", ref currentDelta))
                {
                    currentVersion = currentProject + ";" + currentDelta;
                }
                else if (RegGetString(Registry.LocalMachine, Key_32, "Project", ref currentProject) && RegGetString(Registry.LocalMachine, Key_32, "Delta", ref currentDelta))
                {
                    currentVersion = currentProject + ";" + currentDelta;
                }

                // When neither key holds a version, currentVersion stays null and never equals
                // newVersion, so products with no registry record always appear in the preview.
                if (newVersion == currentVersion)
                    continue;

                string info = XmlManager.getAttribute(xmlNode, "Name") + ";" + XmlManager.getAttribute(xmlNode, "NewVersion") + ";" + XmlManager.getAttribute(xmlNode, "UpdateInfo");
                previewProduct.Add(info);
            }
        }
		#region - Research()
		/// <summary>
		/// update 서버를 대상으로 Research 수행
		/// </summary>
		/// <returns></returns>
		public UpdateServerResult Research()
		{
            UpdateLog.WriteLog(true, "DEBUG: Entering UpdateMain.Research()", UpdateServerResult.OK);

			// Research always starts from an empty package list, so a failed research leaves
			// callers with no packages rather than stale ones.
			m_packageList.Clear();

			// An ongoing Apply or Download action is kept so the log still records where an
			// interrupted session stopped; any other action becomes Check.
			if (UpdateLog.GetAction() != UpdateLog.LogAction.Apply && UpdateLog.GetAction() != UpdateLog.LogAction.Download)
			{
				UpdateLog.SetAction(UpdateLog.LogAction.Check);
			}

			UpdateServerResult error = UpdateServerResult.Not_Set;            
			error = SetProtocol();

			UpdateLog.WriteLog("SetProtocol", error);

			switch (error)
			{
				case UpdateServerResult.OK:
				case UpdateServerResult.OK_Delay:
                    // With OK_Delay the update list is not fetched and OK_Delay is returned with
                    // the list still empty.
                    if (error == UpdateServerResult.OK)
                    {
                        UpdateLog.WriteLog(true, "DEBUG: Entering UpdateMain.Research() result = ok", UpdateServerResult.OK);

						string uniqueId = SystemInfo.GetUniqueID();
						string ip = SystemInfo.GetIP();
                        string userEnv = string.Empty;
                        // The researcher fills m_packageList with UpdateItem entries; its result
                        // becomes the return value of Research.
                        error = m_researcher.GetUpdateList(m_protocol, ref m_packageList, ref userEnv);
                    }
					
                    // Ends the run state on every path; while events are disabled by RunDownload,
                    // RunUpdate or DoRollback this does nothing, because SetRunStateEnd only acts
                    // when events are enabled.
                    SetRunStateEnd();

                    UpdateLog.WriteLog(true, "DEBUG: Leaving UpdateMain.Research()", UpdateServerResult.OK);
					return error;
				default:
                    UpdateLog.WriteLog(true, "DEBUG: Process UpdateMain.Research() reuslt != ok, ok_delay", UpdateServerResult.OK);
                    SetRunStateEnd();
					return error;
			}
		}
		#endregion

		/// <summary>
		/// 다운로드/반영 중지 후 재시작시에 업데이트서버에서 최신 목록 리서치
		/// </summary>
		/// <remarks>
		/// Component 아이템 개별을 대상으로 리서치를 하는것이 아니라 전체 제품에 대한 리서치를 수행
		/// 개별 Component 목록은 예전 상태 그대로 유지한다.
		/// </remarks>
		/// <returns></returns>
		public UpdateServerResult IsResumeDoUpdate()
		{
			TraceUtil.OutLine("Start IsResumeDoUpdate() in UpdateMain");

			// Only used to ask whether a preliminary research is needed; no update runs here.
			CoreRunUpdate runUpdate = new CoreRunUpdate(m_rollback);

			if (runUpdate.IsPreliminaryResearch() == true)
			{
				TraceUtil.OutLine("runUpdate.IsPreliminaryResearch() == true in IsResumeDoUpdate() in UpdateMain");

				// The process and disk checks run on the package list held before the new
				// research.
				UpdateServerResult error = IsPrepareDoUpdate();
				if (error != UpdateServerResult.OK)
				{
					return error;
				}

				// Research is run only for its result code; the package list it builds is cleared
				// right away, so a later RunUpdate or RunDownload with preliminary research builds
				// it again.
				error = Research();
				m_packageList.Clear();

				if (error != UpdateServerResult.OK)
				{
					return error;
				}
			}
			else
			{
				TraceUtil.OutLine("runUpdate.IsPreliminaryResearch() == false in IsResumeDoUpdate() in UpdateMain");
			}

			return UpdateServerResult.OK;
		}

		#region - GetUpdateList()
		/// <summary>
		/// UpdateList 반환
		/// </summary>
		/// <returns></returns>
		public ArrayList GetUpdateList()
		{
			// Returns the live list, not a copy, so callers see later changes made by Research and
			// its callers.
			return m_packageList;
		}

		/// <summary>
		/// Builds one InstallItem per installed product whose update version is exactly "11.0",
		/// with its info URI, package name and one entry per registered component file that exists
		/// on disk.
		/// </summary>
		public ArrayList GetInstallList()
		{
            UpdateLog.WriteLog(true, string.Format("DEBUG: Entering UpdateMain.GetInstallList()..."), UpdateServerResult.OK);

			string tempPath = Path.GetDownloadTempPath();
			Path.AddBackslash(ref tempPath);
			// The list cabinet is expected in the download temp folder; AddBackslash makes sure
			// the name is joined after a separator.
			string updateInfoFileName = tempPath + DOWNLOAD_LISTCAB_FILENAME;

			ArrayList installedInfoList = new ArrayList();
			ArrayList updateItemList = GetInstalledInfo();

			foreach (UpdateItem updateItem in updateItemList)
			{
				if (updateItem.GetUpdateVersion() == "11.0")
				{
					InstallItem installItem = new InstallItem();

					string updateInfoUri = string.Empty;
					// Looks up the product's info URI in the list cabinet, then chooses the
					// language variant; when the result is not a valid absolute URI, uri stays
					// null and the install item keeps no info URI.
					CommonMethods.GetUpdateInfoUri(updateInfoFileName, updateItem.GetProduct(), updateItemList, ref updateInfoUri);
					updateInfoUri = CommonMethods.SelectInfoUriLanguage(updateInfoUri);

					Uri uri;
					Uri.TryCreate(updateInfoUri, UriKind.Absolute, out uri);
					if (uri != null)
						installItem.SetUpdateInfoUri(uri);

					RegistryKey updateKeyHKLM = null;
					RegistryConfig.OpenUpdateHKLM(ref updateKeyHKLM, updateItem.GetProduct());

					if (updateKeyHKLM != null)
					{

                        string regValName = "ProductName";
                        string xmlname = "Name";

                        // SelectRegValName may swap both names, for example to language-specific
                        // value names; the package name falls back to the plain ProductName value
                        // when the chosen one is absent.
                        CommonMethods.SelectRegValName(ref regValName, ref xmlname);

                        object result = updateKeyHKLM.GetValue(regValName);
                        if (result != null)
                            installItem.SetPackageName(result.ToString());
                        else
						    installItem.SetPackageName(updateKeyHKLM.GetValue("ProductName").ToString());

						// Each subkey under the product key describes one component, with at least
						// FilePath and a name value.
						foreach (string subKeyName in updateKeyHKLM.GetSubKeyNames())
						{
							RegistryKey pathKey = updateKeyHKLM.OpenSubKey(subKeyName);
							if (pathKey != null)
							{
								string path = pathKey.GetValue("FilePath").ToString();
								string version = string.Empty;

							    // Components whose file is missing are skipped entirely; for
							    // existing files the version shown is the file's own version
							    // resource, not a registry value.
							    if (File.Exists(path) == true)
								{
									FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(path);
									version = versionInfo.FileVersion;

                                    string installvalName = string.Empty;
                                    result = pathKey.GetValue(xmlname);
                                    if (result != null)
                                        installvalName = result.ToString();
                                    else
                                        installvalName = pathKey.GetValue("Name").ToString();


									#region - visible.
									string strVisible = string.Empty;
									bool bVisible = true;
									{
										// A missing Visible value makes GetValue return null, so
										// ToString throws and the catch treats the component as
										// visible; a present value counts as visible only when it
										// is exactly "True", so "true" or "False" hide it.
										try
										{
											strVisible = pathKey.GetValue("Visible").ToString();
											bVisible = (strVisible == "True") ? true : false;
										}
										catch
										{
											bVisible = true;
										}
									}
									#endregion
										installItem.AddProduct(installvalName, version, uri, bVisible);
								}
								pathKey.Close();
							}
						}
						updateKeyHKLM.Close();
						installedInfoList.Add(installItem);

					}
				}
			}

            UpdateLog.WriteLog(true, string.Format("DEBUG: Leaving UpdateMain.GetInstallList()..."), UpdateServerResult.OK);
			return installedInfoList;
		}
		#endregion

		#region - IsPrepareDoUpdate()
		/// <summary>
		/// 다운로드 및 Apply전에 각 ProductItem 마다 제품 사용 여부를 확인한다.
		/// </summary>
		/// <returns></returns>
		public UpdateServerResult IsPrepareDoUpdate()
		{
			// Retries the running-process check until it passes: each failure shows a message for
			// that result, and only Cancel or an earlier abort ends the loop with Error_UserAbort,
			// so the user can close the blocking program and try again.
			UpdateServerResult result;

			bool isCatched = false;

			while (isCatched == false)
			{
				result = ProcessCatch();
				if (result == UpdateServerResult.OK)
				{
					isCatched = true;
				}
				else
				{
					if (UpdatePage.MsgDialog(result) == NoticeMsgBox.ButtonType.Cancel || UpdatePage.IsAlreadyAbortCheck == true)
					{
						return UpdateServerResult.Error_UserAbort;
					}
				}
			}
			#region - space check
			// Disk space is checked only after no blocking process remains.
			if (CheckSpace() == false)
			{
				UpdateLog.WriteLog("Is prepare do update", UpdateServerResult.Error_Not_Enough_Diskspace);
				return UpdateServerResult.Error_Not_Enough_Diskspace;
			}
			#endregion
			// Every package needs an update engine (filter); a single package without one fails
			// the whole preparation, while ProcessCatch and CheckSpace only skip such packages.
			foreach (UpdateItem updateItem in m_packageList)
			{
				if (updateItem.GetFilter() == null)
				{
					UpdateLog.WriteLog("Is prepare do update", UpdateServerResult.Error_Cannot_Create_Update_Engnie);
					return UpdateServerResult.Error_Cannot_Create_Update_Engnie;
				}
			}

			return UpdateServerResult.OK;
		}
		#endregion
        /// <summary>
        /// Starts the update service with sc.exe and launches two helper programs from the
        /// installation folder; returns NO when the install path is not registered, otherwise OK
        /// whether or not the launches worked.
        /// </summary>
        public UpdateServerResult ProcessStart()
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();

            string sInstallPath = null;

            // The path value is joined directly to the relative paths below, so it must end with a
            // backslash.
            if (!RegGetString(Registry.LocalMachine, Constants.regInstallPath_2020, "path", ref sInstallPath))
                return UpdateServerResult.NO;
            
            try
            {                
                info.FileName = "sc.exe";
                info.Arguments = "start TalretecUpdateService_2020";
                info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                process.StartInfo = info;
                process.Start();

                // Waits at most 100 ms for sc.exe; the service start is not confirmed before the
                // helpers are launched.
                process.WaitForExit(100);
            }
            catch (Exception e)
            {
                e.ToString();
            }

            try
            {
                System.Diagnostics.Process.Start(sInstallPath + @"HOffice110\Bin\DrataBex.Agent.exe");
            }
            catch (Exception e)
            {
                e.ToString();
            }

            try
            {
                // 설치 경로의 TalretecUpdateTray.exe 실행
                System.Diagnostics.Process.Start(sInstallPath + @"HOffice110\TalretecUtils\Service\TalretecUpdateTray.exe");
                
            }
            catch (Exception e)
            {
                e.ToString();
            }

            return UpdateServerResult.OK;
        }


        #region - ProcessCatch()
		/// <summary>
		/// Process를 검사하여 클로징 하거나, 클로징 할 수 없다면 Error 반환
		/// 클로징 하고자 하는 Process가 대상 패키지 경로에 존재하는지 Check 하는 코드는 아래 참조
		/// 게다가 IE에서 실행된 진행항은 체크 할 수 없으므로, IE Module을 리턴받아 IE가 패키지에 포함되어있는 지 체크하는 코드 구현
		/// </summary>
		/// <returns></returns>
		private UpdateServerResult ProcessCatch()
		{
			// Scans all running processes and reports the first one that still runs from a package
			// or installed product path, first killing a fixed list of helper processes and
			// collecting the modules loaded by Internet Explorer.
			UpdateLog.WriteLog("ProcessCatch", "Begin");

			// With no packages there is nothing to block, so the scan is skipped.
			if (m_packageList.Count <= 0)
			{
				return UpdateServerResult.OK;
			}

			// 이 함수에서 클로징 되어야 하는 그리고 아직 클로징 되지 않은 Process가 하나라도 있으면 그 Task명을 Error 메시지와 함께 리턴함

			ArrayList mainTaskList = new ArrayList();
			ArrayList taskIncludeList = new ArrayList();
			int taskIncludedIndex;

			// try 1. solution process catch
			Process[] processList = Process.GetProcesses();
			foreach (Process process in processList)
			{
				// Checked for every process so an abort request stops a long scan early;
				// IsAbortedRun also ends the run state.
				if (IsAbortedRun() == true)
					return UpdateServerResult.Error_UserAbort;

				string processFileName = string.Empty;
				string itemName = string.Empty;

				try
				{
					// foreach 에서 .None 을 일으킬 요인을 신해서 쓰레드 Id를 지역변수에 String으로 가지고 있도록 한다
					int process_id = process.Id;
					// The process id is read once into a local and the path comes from WMI; a
					// process that exited meanwhile gives null or throws and is skipped.
					processFileName = GetMainModuleFilepath(process_id);

					if (processFileName == null)
						continue;

					// Keeps only the file name after the last backslash, for example a path ending
					// in "\Bin\app.exe" gives "app.exe"; with no backslash LastIndexOf returns -1
					// and the whole string is kept.
					itemName = processFileName.Substring(processFileName.LastIndexOf(@"\") + 1);
				}
				catch
				{
					continue;
				}

                // The updater's own executables are never killed or counted as blocking, otherwise
                // the update would block or end itself; names are compared in lower case.
                if ((string.Compare(itemName.ToLower(), "hncupdate.exe") != 0) &&
                    (string.Compare(itemName.ToLower(), "hnccheck.exe") != 0) &&
                    (string.Compare(itemName.ToLower(), "hancomstudio.exe") != 0) &&
					(string.Compare(itemName.ToLower(), "evrilor.exe") != 0) &&
					(string.Compare(itemName.ToLower(), "hncupdateprocess2020.exe") != 0))
                {
                    // 무조건 kill 시키는 프로세스
                    if (string.Compare(itemName.ToLower(), "hncupdateservice.exe") == 0 ||
                        string.Compare(itemName.ToLower(), "hncupdatetray.exe") == 0 ||
                        string.Compare(itemName.ToLower(), "cefsharp.browsersubprocess.exe") == 0 ||
                        string.Compare(itemName.ToLower(), "cloudclipboard.exe") == 0 ||
                        string.Compare(itemName.ToLower(), "dratabex.agent.exe") == 0 ||
                        string.Compare(itemName.ToLower(), "smartinput.exe") == 0)
                    {
                        // These processes are killed without asking and are not added to the
                        // blocking list; a failed kill is ignored here.
                        try
                        {
                            process.Kill();
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // try1. IE catch
                        if (string.Compare(itemName.ToLower(), "iexplore.exe") == 0)
						{
                            // Loaded module paths of Internet Explorer are kept separately so a
                            // browser that has loaded a file from a package folder can be reported
                            // with its own error code.
                            int tempCount;
                            
                            int moduleCount = 0;

                            try
                            {
                                moduleCount = process.Modules.Count;
                            }
                            catch
                            {
                                // When the modules cannot be read, for example for a process of
                                // another bitness or without access, the process is skipped
                                // completely and is not added to the blocking list either.
                                continue;
                            }

                            for (tempCount = 0; tempCount < moduleCount; tempCount++)
							{
								taskIncludeList.Add(process.Modules[tempCount].FileName);
							}
						}

						// Each distinct executable path is kept once, even when several instances
						// run.
						taskIncludedIndex = mainTaskList.IndexOf(processFileName);

						if (taskIncludedIndex < 0)
						{
							mainTaskList.Add(processFileName);
						}
					}
                }
			}

			foreach (UpdateItem update_item in m_packageList)
			{
				if (IsAbortedRun() == true)
					return UpdateServerResult.Error_UserAbort;

				// Packages marked Except take no part in the update, so processes under their
				// paths do not block.
				if (update_item.Except == true)
				{
					continue;
				}

				FilterInterface filter = update_item.GetFilter();
				if (filter == null)
				{
					UpdateLog.WriteLog(false, string.Format("Engine null {0}", update_item.GetProduct()), UpdateServerResult.Error_Cannot_Create_Update_Engnie);
					continue;
				}

                string itemPath = update_item.GetPath();

				// 1. IE 검사 : 진행중인 IE 모듈이 PackageList 경로에 걸린게 있는지 체크
				foreach (string taskIncludeFileName in taskIncludeList)
				{
					// Internet Explorer modules are checked before other processes, so a browser
					// holding a package file gives Error_Excute_IExplore even when another process
					// also blocks.
					if (Path.IsIncludedPath(itemPath, taskIncludeFileName) == true)
					{
						UpdateLog.WriteLog(false, string.Format("No exit {0}, " + taskIncludeFileName, itemPath), UpdateServerResult.Not_Set);
						return UpdateServerResult.Error_Excute_IExplore; // Package List에 걸린 IE가 있는 경우
					}
				}

				// 2. PackageList 아이템 검사 : PackageList에 걸린 작업이 있는지 체크
				foreach (string taskName in mainTaskList)
				{
					if (Path.IsIncludedPath(itemPath, taskName) == true)
					{
						UpdateLog.WriteLog(false, string.Format("No exit {0}, " + taskName, itemPath), UpdateServerResult.Not_Set);
						return UpdateServerResult.Error_No_Exit_Update_Target; // 없애야 했는데 그래도 남아 있는 경우
					}
				}

				// 3. Product 아이템 검사 : Product List에 걸린 작업이 있는지 체크
				foreach (object productItem in filter.GetProductList())
				{
					IProductItemBase base_item = productItem as IProductItemBase;

					// Only products that are installed, not marked for removal and not new
					// releases have files on disk that a running process could hold.
					if ((base_item.IsRemoveMark() == false) &&
						(base_item.IsInstalled() == true) &&
						(base_item.IsNewRelease() == false)
						)
					{
						itemPath = base_item.GetInstalledPath();
						if (itemPath == null)
							continue;

						// Installed product paths are compared only with process executables, not
						// with Internet Explorer modules.
						foreach (string taskIncludeFileName in mainTaskList)
						{
							if (Path.IsIncludedPath(itemPath, taskIncludeFileName) == true)
							{
								UpdateLog.WriteLog(false, string.Format("No exit {0}, " + taskIncludeFileName, itemPath), UpdateServerResult.Not_Set);
								return UpdateServerResult.Error_No_Exit_Update_Target; // 없애야 했는데 그래도 남아 있는 경우
							}
						}
					}
				}
			}
			UpdateLog.WriteLog("Check solution", "Ok");
			return UpdateServerResult.OK;
		}

		/// <summary>
		/// 실행중인 프로세스가 패키지 또는 제품 경로에 포함되어 있는지 체크
		/// </summary>
		/// <returns></returns>
		private bool CheckSolutionOff()
		{
			// Same check as ProcessCatch but read-only: nothing is killed, no Internet Explorer
			// modules are examined, only two updater names are excluded and no abort is checked;
			// returns false at the first blocking process.
			UpdateLog.WriteLog("Check solution", "Begin");

			if (m_packageList.Count <= 0)
			{
				return true;
			}

			// 이 함수에서 클로징 되어야 하는 그리고 아직 클로징 되지 않은 Process가 하나라도 있으면 false; 그렇지 않으면 true를 반환
			// IE관련 체크는 없음

			ArrayList mainTaskList = new ArrayList();

			// 1. Task 검사 : Task List에 걸린 작업이 있는지 체크
			Process[] processList = Process.GetProcesses();
			foreach (Process process in processList)
			{
				string processFileName = string.Empty;
				string itemName = string.Empty;

				try
				{
					// foreach 에서 .None 을 일으킬 요인을 신해서 쓰레드 Id를 지역변수에 String으로 가지고 있도록 한다
					int process_id = process.Id;
					processFileName = GetMainModuleFilepath(process_id);

					if (processFileName == null)
						continue;

					itemName = processFileName.Substring(processFileName.LastIndexOf(@"\") + 1);
				}
				catch
				{
					continue;
				}

                // Every other process, including ones ProcessCatch would kill, counts as blocking
                // here.
                if ((string.Compare(itemName.ToLower(), "hncupdate.exe") != 0) &&
                    (string.Compare(itemName.ToLower(), "hnccheck.exe") != 0))
                {
                    int index = mainTaskList.IndexOf(processFileName);

                    if (index < 0)
                    {
                        mainTaskList.Add(processFileName);
                    }
                }
			}

			foreach (UpdateItem update_item in m_packageList)
			{
				if (update_item.Except == true)
				{
					continue;
				}

				FilterInterface filter = update_item.GetFilter();
				if (filter == null)
				{
					UpdateLog.WriteLog(false, string.Format("Engine null {0}", update_item.GetProduct()), UpdateServerResult.Error_Cannot_Create_Update_Engnie);
					continue;
				}

				string itemPath = update_item.GetPath();

				// 2. PackageList 아이템 검사
				foreach (string taskName in mainTaskList)
				{
					if (Path.IsIncludedPath(itemPath, taskName) == true)
					{
						UpdateLog.WriteLog(false, string.Format("No exit {0}, " + taskName, itemPath), UpdateServerResult.Not_Set);
						return false; // 없애야 했는데 그래도 남아 있는 경우
					}
				}

				// 3. Product 아이템 검사 : Product List에 걸린 작업이 있는지 체크
				foreach (object productItem in filter.GetProductList())
				{
					IProductItemBase base_item = productItem as IProductItemBase;

					if ((base_item.IsRemoveMark() == false) &&
						(base_item.IsInstalled() == true) &&
						(base_item.IsNewRelease() == false)
						)
					{
						itemPath = base_item.GetInstalledPath();
						if (itemPath == null)
						{
							continue;
						}

						foreach (string taskName in mainTaskList)
						{
							if (Path.IsIncludedPath(itemPath, taskName) == true)
							{
								UpdateLog.WriteLog(false, string.Format("No exit {0}, " + taskName, itemPath), UpdateServerResult.Not_Set);
								return false; // 없애야 했는데 그래도 남아 있는 경우
							}
						}
					}
				}
			}
			UpdateLog.WriteLog("Check solution", "Ok");
			return true;
		}

		  private string GetMainModuleFilepath(int processId)
        {
            // The WMI query returns the executable path for the given id; ExecutablePath can be
            // null, for example for system processes or without sufficient rights, in which case
            // null is returned.
            string wmiQueryString = "SELECT ProcessId, ExecutablePath FROM Win32_Process WHERE ProcessId = " + processId;
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(wmiQueryString);
            try
            {
                // Enumerating the results can throw when the process vanishes between listing and
                // query; the catch turns that into null so callers just skip the process.
                foreach (var item in searcher.Get()) // some exception can be fired here when process does not exist which is probably caused by transition process
                {
                    if (item["ExecutablePath"] != null)
                    {
                        return item["ExecutablePath"].ToString();
                    }
                }
            }
            catch
            {
            }

            return null;
        }


        #region IE Check

        /// <summary>
		/// 실행중인 IE의 모듈이 패키지 경로에 포함되어 있는지 체크
		/// </summary>
		/// <returns></returns>
		private bool IECheck()
		{
			// 이 함수에서 클로징 되어야 하는 그리고 아직 클로징 되지 않은 IE가 하나라도 있으면 false; 그렇지 않으면 true를 반환

			List<string> IETaskIncludeList = new List<string>();

			// 1. IE 검사 : 진행중인 IE의 모듈 목록을 수집
			Process[] processList = Process.GetProcesses();
			foreach (Process process in processList)
			{
				string processFileName = string.Empty;
				string itemName = string.Empty;

				try
				{
					// foreach 에서 .None 을 일으킬 요인을 신해서 쓰레드 Id를 지역변수에 String으로 가지고 있도록 한다
					int process_id = process.Id;
					processFileName = GetMainModuleFilepath(process_id);

					if (processFileName == null)
						continue;

					itemName = processFileName.Substring(processFileName.LastIndexOf(@"\") + 1);
				}
				catch
				{
					continue;
				}

				// Only Internet Explorer processes are examined; a process whose module list
				// cannot be read is skipped.
				if (string.Compare(itemName.ToLower(), "iexplore.exe") == 0)
				{
					int tempCount;

					int moduleCount = 0;

					try
					{
						moduleCount = process.Modules.Count;
					}
					catch
					{
						continue;
					}

					for (tempCount = 0; tempCount < moduleCount; tempCount++)
					{
						IETaskIncludeList.Add(process.Modules[tempCount].FileName);
					}
				}
			}

			// Unlike ProcessCatch, installed product paths are not checked here, only the package
			// paths.
			foreach (UpdateItem update_item in m_packageList)
			{
				if (update_item.Except == true)
				{
					continue;
				}

				FilterInterface filter = update_item.GetFilter();
				if (filter == null)
					continue;

				string itemPath = update_item.GetPath();

				// 2. PackageList 아이템 검사 : PackageList에 걸린 작업이 있는지 체크
				foreach (string taskIncludeFileName in IETaskIncludeList)
				{
					if (Path.IsIncludedPath(itemPath, taskIncludeFileName) == true)
					{
						UpdateLog.WriteLog(false, string.Format("IE No exit {0}, " + taskIncludeFileName, itemPath), UpdateServerResult.Not_Set);
						return false; // 없애야 했는데 그래도 남아 있는 경우
					}
				}
			}
			UpdateLog.WriteLog("IE Check", "Ok");
			return true;
		}
		#endregion

		#region - CheckSpace()
		// space check
		private bool CheckSpace()
		{
			CheckDiskSpace check_space = new CheckDiskSpace();

			foreach (UpdateItem update_item in m_packageList)
			{
				if (update_item.Except == true)
				{
					continue;
				}

				FilterInterface filter = update_item.GetFilter();
				if (filter == null)
					continue;

				foreach (object productItem in filter.GetProductList())
				{
					check_space.AddTarget(productItem);
				}
			}

			return check_space.IsOK();
		}
		#endregion
		#endregion

		#region - RunDownload()
		/// <summary>
		/// 다운로드만 수행합니다.
		/// </summary>
		/// <remarks>
		/// RunUpdate 와는 다르게 다운로드만을 위해서 설계되어있으며,
		/// RunUpdate에 비해 더 간단한 기능을 구현되어있다.
		/// RunUpdate는 몇가지의 옵션 코드가 있는데, 그것들이 이 함수에서는 필요하지 않기 때문에
		/// RunUpdate에서 다운로드하는 부분을 따로 떼어낸 셈 치고 구현을 했다.
		/// 버그 수정이나 기능추가를 하려면 RunUpdate와 RunDownload를 모두 수정해야 하는 단점이 있지만, 이렇게 하여 프로그램 수정 없이 오류를 완화할 수 있고,
		/// 또는 RunDownload에서 개별적으로 구현할 수도 있고 코드의 가독성이 RunUpdate에 비해 좋아진다.
		/// </remarks>
		/// <returns></returns>
		public UpdateServerResult RunDownload()
		{
			// Logs the call count before incrementing it, so the first call logs 0.
			TraceUtil.OutLine("Start RunDownload() - {0}\n", m_callUpdateCnt);

			m_callUpdateCnt++;

			CoreRunUpdate runUpdate = new CoreRunUpdate(m_rollback);

			// When CoreRunUpdate asks for a fresh research, it runs with events disabled so the
			// user sees no check progress and the run state is not changed; the saved product list
			// is then restored from the log.
			if (runUpdate.IsPreliminaryResearch() == true)
			{
				TraceUtil.OutLine("runUpdate.IsPreliminaryResearch() == true\n");

				EventManager.GetInstance().EnableEvent(false);

				// The research result is ignored; a failed research leaves the package list empty
				// and CoreRunUpdate receives it as is.
				Research();
				UpdateLog.RecoveryProductList();

				EventManager.GetInstance().EnableEvent(true);
			}
			else
			{
				TraceUtil.OutLine("runUpdate.IsPreliminaryResearch() == false\n");
			}

			// The false argument is the administrator flag that RunUpdate passes as IsAdmin();
			// download-only runs never pass true.
			UpdateServerResult error = runUpdate.RunUpdate(m_protocol, m_packageList, false);

			SetRunStateEnd();

			return error;
		}
		#endregion

		#region - RunUpdate()
		/// <summary>
		/// 제품별 업데이트 진행
		/// 프로토콜별 진행
		/// </summary>
		/// <remarks>
		/// 1. 필요시 Research() 수행
		/// 2. 패치 준비
		/// 3. 패치 반영 및 보관 수행
		/// </remarks>
		/// <returns></returns>
		public UpdateServerResult RunUpdate()
		{
			// Same preparation as RunDownload, followed by a full apply with the administrator
			// flag and a status report for every package.
			TraceUtil.OutLine("Start RunUpdate() - {0}\n", m_callUpdateCnt);

			m_callUpdateCnt++;

			CoreRunUpdate runUpdate = new CoreRunUpdate(m_rollback);

			if (runUpdate.IsPreliminaryResearch() == true)
			{
				TraceUtil.OutLine("runUpdate.IsPreliminaryResearch() == true\n");

				EventManager.GetInstance().EnableEvent(false);

				Research();
				UpdateLog.RecoveryProductList();

				EventManager.GetInstance().EnableEvent(true);
			}
			else
			{
				TraceUtil.OutLine("runUpdate.IsPreliminaryResearch() == false\n");
			}

			UpdateServerResult error;

			bool isAdmin = IsAdmin();

			error = runUpdate.RunUpdate(m_protocol, m_packageList, isAdmin);

			#region REPORT

			// Report key in the form "uniqueID;ip;project"; when the Project value is missing,
			// Convert.ToString(null) yields an empty string, giving "uniqueID;ip;".
			string uniqueID = SystemInfo.GetUniqueID();
            string ip = SystemInfo.GetIP();
            RegistryKey report = Registry.LocalMachine.OpenSubKey(@"Software\Talretec\Shared\TalretecUpdate\TalretecUtils_2020\TalretecUpdate");
            object product_project = null;

            if (report != null && report.GetValue("Project") != null)
            {
                product_project = report.GetValue("Project");
            }
            if (report != null)
                report.Close();

            // Status is reported only for the four success codes, once per package; other results
            // send no report.
            switch (error)
            {
                case UpdateServerResult.OK:
                case UpdateServerResult.OK_Download:
                case UpdateServerResult.OK_SelfUpdate:
                case UpdateServerResult.OK_Terminate:
                    foreach (UpdateItem updateItem in m_packageList)
                    {                         
                        m_protocol.ReportUpdateStatus(uniqueID + ";" + ip + ";" + Convert.ToString(product_project), updateItem.GetInstallVersion(), updateItem.GetUpdateVersion(), true, 10);
                    }
                    break;
            }

			#endregion

			// Temporary rollback records are cleared after every update attempt, whatever its
			// result.
			m_rollback.ClearTmpRec();

			SetRunStateEnd();
		
			return error;
		}
		#endregion



		/// <summary>
		/// When set, the next DoRollback runs a rollback even if the last logged action was neither
		/// Apply nor Finalize.
		/// </summary>
		public void SetAlwaysRollbackMode(bool set)
		{
			m_alwaysRollback = set;
		}

		#region - DoRollback()
		/// <summary>
		/// 롤백 
		/// </summary>
		/// <returns></returns>
		public UpdateServerResult DoRollback()
		{
			// The previous action decides whether a rollback is needed; it is saved because the
			// log action is switched to Rollback right away.
			UpdateLog.LogAction action = UpdateLog.GetAction();
			UpdateLog.SetAction(UpdateLog.LogAction.Rollback);

			if (m_alwaysRollback == true ||
				action == UpdateLog.LogAction.Apply || 
				action == UpdateLog.LogAction.Finalize)
			{
				// Files cannot be restored while programs hold them, so the process check must
				// pass first; on failure the previous action is restored and the always-rollback
				// flag is kept for the next try.
				UpdateServerResult result = ProcessCatch();
				if (result != UpdateServerResult.OK)
				{
					UpdateLog.WriteLog("Is prepare do Rollback", result);
					UpdateLog.SetAction(action);
					return result;
				}

				m_alwaysRollback = false;

				// After a restart the package list may be empty, so it is rebuilt from the server
				// and the saved product list before the rollback needs it.
				if (m_packageList.Count == 0)
				{
					Research();
					UpdateLog.RecoveryProductList();
				}

				m_rollback.DoRollback();
			}

			// Runs whether or not a rollback took place; the method then returns OK in both cases,
			// and when no rollback was needed the log action stays Rollback.
			UpdatePage.SetUnCheckImage();

			GC.Collect();

			return UpdateServerResult.OK;
		}
		#endregion

		public void Clear()
		{
            UpdateLog.WriteLog(true, "DEBUG: Entering UpdateMain.Clear()", UpdateServerResult.OK);

			ClearTemp();
		}

		#region - ClearTemp()
		/// <summary>
		/// Temp폴더를 정리한다.
		/// </summary>
		private void ClearTemp()
		{
			// The temp download folder is deleted only when the log action is Done afterwards, so
			// an unfinished session keeps its downloads for resume or rollback.
			UpdateLog.Clear();

			if (UpdateLog.GetAction() == UpdateLog.LogAction.Done)
			{
				string tempPath = Path.GetDownloadTempPath();

				try
				{
					// Read-only flags are cleared first because deleting read-only files fails;
					// any failure is only logged.
					Path.UncheckReadonly(tempPath, true);
					Path.RemoveDirectory(tempPath, true);
				}
				catch (Exception e)
				{
					UpdateLog.WriteLog(true, string.Format("DEBUG: UpdateMain.ClearTemp(): Exception: {0}", e.ToString()), UpdateServerResult.OK);
				}
			}
		}
		#endregion

		#region - ClearRollbackTemp()
		/// <summary>
		/// Temp폴더를 정리한다.
		/// </summary>
		private void ClearRollbackTemp()
		{
			// Same steps as ClearTemp: clears the log, then deletes the temp folder only when the
			// action is Done.
			UpdateLog.Clear();

			if (UpdateLog.GetAction() == UpdateLog.LogAction.Done)
			{
				string tempPath = Path.GetDownloadTempPath();

				try
				{
					Path.UncheckReadonly(tempPath, true);
					Path.RemoveDirectory(tempPath, true);
				}
				catch (Exception e)
				{
                    UpdateLog.WriteLog(true, string.Format("DEBUG: UpdateMain.ClearTemp(): Exception: {0}", e.ToString()), UpdateServerResult.OK);
				}
			}
		}
		#endregion

		#region private method ---------------------- Set Protocol, GetInstalledInfo()
		private UpdateServerResult SetProtocol()
		{
			// An existing protocol is reused and only re-initialized, so the registry choice is
			// read once per protocol instance.
			if (m_protocol != null)
			{
				return m_protocol.Initialize();
			}

			string protocol_key = string.Empty;
			RegistryKey updateKey = null;

			// A missing Protocol value defaults to tcp, but when the update key itself cannot be
			// opened protocol_key stays empty and the method returns Error_Unknown_Update_Server.
			RegistryConfig.OpenUpdateHKLM(ref updateKey);

			if (updateKey != null)
			{
				object result = updateKey.GetValue(REG_KEY_PROTOCOL);
				if (result != null)
				{
					protocol_key = result.ToString();
				}
				else
				{
					protocol_key = SERVERTYPE_TCP;
				}

				updateKey.Close();
			}
            
            // Only the exact lower-case value "tcp" is supported; any other value, including
            // "ftp", is rejected without creating a protocol.
            if (protocol_key == SERVERTYPE_TCP)
            {
                m_protocol = new ProtocolTCP();
                UpdateLog.WriteLog("SetProtocol", typeof(ProtocolTCP));
            }
            else
            {
                return UpdateServerResult.Error_Unknown_Update_Server;
            }

			return m_protocol.Initialize();
		}

		/// <summary>
		/// Returns one UpdateItem per subkey of the update registry key whose Initialize succeeds;
		/// an unopenable key gives an empty list.
		/// </summary>
		private ArrayList GetInstalledInfo()
		{
			ArrayList installedList = new ArrayList();
			RegistryKey updateKey = null;

			RegistryConfig.OpenUpdateHKLM(ref updateKey);

			if (updateKey != null)
			{
				foreach (string subKeyName in updateKey.GetSubKeyNames())
				{
					UpdateItem updateItem = new UpdateItem();
					if (updateItem.Initialize(subKeyName))
					{
						installedList.Add(updateItem);
					}
				}

				updateKey.Close();
			}

			return installedList;
		}

		/// <summary>
		/// These pass pause, resume and abort requests to the shared Interrupter, which the running
		/// update and IsAbortedRun read.
		/// </summary>
		public void HoldUpdate()
		{
			Interrupter.Hold();
		}

		public void ContinueUpdate()
		{
			Interrupter.Continue();
		}

		public void SetContinueUpdate()
		{
			Interrupter.SetContinue();
		}

		public void Abort()
		{
			Interrupter.SetAbort();
		}

		public bool IsRun()
		{
			return m_run;
		}

		/// <summary>
		/// When the Interrupter no longer allows running, the run state is ended and the abort
		/// logged before reporting true to the caller.
		/// </summary>
		private bool IsAbortedRun()
		{
			if (Interrupter.IsRunConditionOK() == false)
			{
				SetRunStateEnd();
				UpdateLog.WriteLog("[Abort]", "Abort");
				return true;
			}

			return false;
		}

		/// <summary>
		/// Like SetRunStateEnd, this only changes m_run while events are enabled, so silent
		/// internal research does not appear as a running update.
		/// </summary>
		private void SetRunStateProgress()
		{
			if (EventManager.GetInstance().IsEnableEvent() == true)
			{
				m_run = true;
			}
		}

		private void SetRunStateEnd()
		{
			if (EventManager.GetInstance().IsEnableEvent() == true)
			{
				m_run = false;
			}
		}
		#endregion

		public IUpdateInfo GetInformation()
		{
			return m_info;
		}

		/// <summary>
		/// Downloads the self-update cabinet, extracts the files of one subfolder and starts each
		/// executable listed under Main/Execute; it needs at least one package whose product list
		/// has at least one entry, otherwise indexing throws.
		/// </summary>
		public void SelfUpdate(bool onlySelfUpdate)
		{
			UpdateItem uitem = (UpdateItem)m_packageList[0];
			UpdateItem prodItem = (UpdateItem)uitem.GetProductList()[0];

			UpdateServerResult result;

			// 해당 self update cab file 을 server에서 받아온다.
			long fileSize;
			// Stops quietly, with only a log entry, when the server does not have the self-update
			// file.
			if (m_protocol.IsExist(m_SelfUpdateUri, out fileSize) == false)
			{
				UpdateLog.WriteLog(true, "DEBUG: in DeltaProductItem.VerifyUpdateFile(). SelfUpdateFile. protocol.IsExist() == false", UpdateServerResult.OK);
				return;
			}

			// SelfUpdate cab 파일 경로
			string downloadPath = Path.GetDownloadTempPath();
			Path.AddBackslash(ref downloadPath);
			// 임시로 준비 cab 파일을 저장해둘 경로
			downloadPath += @"PrepareInstallTemp\";
			downloadPath += prodItem.GetProduct() + ".cab";

			// 파일 다운로드를 호출한다.
			result = m_protocol.DownloadFile(m_SelfUpdateUri, downloadPath);
			if (result != UpdateServerResult.OK)
			{
				UpdateLog.WriteLog(true, "DEBUG: in DeltaProductItem.VerifyUpdateFile(). m_SelfUpdate == true. protocol.DownloadFile() != UpdateServerResult.OK", UpdateServerResult.OK);
				return;
			}

			string selfUpdatePath = Path.GetDownloadTempPath();
			Path.AddBackslash(ref selfUpdatePath);
			// 임시로 준비 cab 파일을 저장해둘 경로
			selfUpdatePath += @"PrepareInstallTemp\";
			string destinationPath = selfUpdatePath + prodItem.GetProduct() + ".cab";
			string prepareTempPath = Path.GetDownloadTempPath();
			Path.AddBackslash(ref prepareTempPath);
			// 임시로 준비 cab 파일을 저장해둘 경로
			prepareTempPath += @"PrepareTemp\";
			prepareTempPath += prodItem.GetProduct() + ".cab";
			string version = uitem.GetUpdateVersion();
			version = version.Substring(version.IndexOf(';') + 1);

			string talretecUtilCabPath = Path.GetDownloadTempPath();
			Path.AddBackslash(ref talretecUtilCabPath);
			talretecUtilCabPath += @"TalretecUtils_2020\TalretecUtils_2020.cab";

			string talretecUtilCabDestination = Path.GetDownloadTempPath();
			Path.AddBackslash(ref talretecUtilCabDestination);
			talretecUtilCabDestination += @"TalretecUtils_2020";

			string SelfUpdateProject = m_SelfUpdateProject;
			string SelfUpdateDelta = m_SelfUpdateDelta;
			string UtilsProject = m_UtilsProject;
			string UtilsDelta = m_UtilsDelta;

			UpdateLog.WriteLog(uitem.GetProduct(), "Extract SelfUpdate : " + prodItem.GetProduct());
			CabLib.Extract extract = new CabLib.Extract();
            CabLib.Extract.kHeaderInfo headerInfo;
			// The downloaded file must be a valid cabinet before extraction.
			if (!extract.IsFileCabinet(destinationPath, out headerInfo))
			{
				UpdateLog.WriteLog(string.Format("Error. Apply SelfUpdate cabinet fail ({0})", destinationPath), UpdateServerResult.Error_No_Cabinet_File);
				return;
			}

			try
			{
				extract.CleanUp();
				// The handler decides file by file what is extracted; it has to be attached before
				// ExtractFile.
				extract.evBeforeCopyFile += new CabLib.Extract.delBeforeCopyFile(extract_evBeforeCopyFile);
				extract.ExtractFile(destinationPath, selfUpdatePath);
			}
			catch (Exception e)
			{
				UpdateLog.WriteLog(string.Format("Error Message 1. Cannot apply SelfUpdate cabinet file : {0}", selfUpdatePath), UpdateServerResult.Error_Cannot_Apply_Cabinet);
				UpdateLog.WriteLog(string.Format("Error Message 2. Exeception : {0}", e.Message), UpdateServerResult.Error_Cannot_Apply_Cabinet);
				return;
			}

			// The list of programs to start is read from the product's cabinet under PrepareTemp,
			// not from the cabinet just downloaded.
			XmlNodeList nodeList = XmlManager.getNodes("Main/Execute", prepareTempPath);
			UpdateLog.WriteLog(true, string.Format("SelfUpdate(). onlySelfUpdate: {0}", onlySelfUpdate), UpdateServerResult.OK);

			foreach (XmlNode node in nodeList)
			{
				string destination = XmlManager.getAttribute(node, "Path");
				destination = Path.AddBackslash(selfUpdatePath) + prodItem.GetProduct() + "\\" + destination;
				string parameter = XmlManager.getAttribute(node, "Para");
				string selfUpdate = XmlManager.getAttribute(node, "SelfUpdate");

				// Only entries with SelfUpdate exactly "True" receive the generated argument list;
				// other entries keep their Para text and start only when their file exists.
				if (selfUpdate == "True")
				{
					// Removes one trailing backslash so AddBackslash below produces exactly one;
					// this also changes the base path used by later entries of the loop.
					int length = selfUpdatePath.Length;
					if (selfUpdatePath[length - 1] == '\\')
					{
						selfUpdatePath = selfUpdatePath.Substring(0, length - 1);
					}

					// 스스로 업데이트 하는 파일
					parameter = string.Format(" \"{0}\" \"{1}\" \"{2}\" \"{3}\" \"{4}\" \"{5}\"",
						Path.AddBackslash(selfUpdatePath) + prodItem.GetProduct(),
						SelfUpdateProject, SelfUpdateDelta, UtilsProject, UtilsDelta,
						onlySelfUpdate);

					Process.Start(destination, parameter);
				}
				else
				{
					destination = Path.AddBackslash(selfUpdatePath) + XmlManager.getAttribute(node, "Path");

					if (File.Exists(destination) == true)
					{
						Process.Start(destination, parameter);
					}
				}
			}
		}

		// cabinet 파일에서 TalretecUpdate 하위 폴더의 파일만 추출한다.
		private bool extract_evBeforeCopyFile(CabLib.Extract.kCabinetFileInfo k_Info)
		{
			// Extracts a file only when its subfolder, compared in upper case, begins with a fixed
			// folder name followed by a backslash; every other file in the cabinet is skipped.
			return k_Info.s_SubFolder.ToUpper().StartsWith("HNCUPDATE\\");
		}

		#region -  IsAbnormalStopped()
		/// <summary>
		/// 롤백.rec 파일을 읽고, 롤백.rec 파일이 있다면, 비정상종료라고 판단하고 리커버를 수행한다.
		/// </summary>
		// 비정상 종료시 rec 파일이 존재 하면 복사
		public bool IsAbnormalStopped()
		{
			//비정상 종료
			return m_rollback.RecoverRecFile();
		}
		#endregion

		public bool IsRollbackStatus()
		{
			return UpdateLog.IsRollback();
		}

		#region - CheckHostFile()
		/// <summary>
		/// Returns true when the system hosts file, outside of comments, mentions either of two
		/// fixed update host names; a missing or unreadable file gives false.
		/// </summary>
		public bool CheckHostFile( )
		{
			UpdateLog.WriteLog("Hosts File Check Start : ", UpdateServerResult.OK);
			string hosts;
			hosts = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System),
				@"drivers\etc\hosts");

			string strHosts = "";

			if(File.Exists(hosts))
			{
				try
				{
					strHosts = File.ReadAllText(hosts);
				}
				catch(Exception e)
				{
					e.ToString();

					UpdateLog.WriteLog(true, "hosts File Check :: Hosts File Read Failed", UpdateServerResult.OK);
					return false;
				}
			}
			else
			{
				UpdateLog.WriteLog(true, "hosts File Check :: Hosts File Not Exists", UpdateServerResult.OK);
				return false;
			}
			// remove all comments since value maybe defined in comment line
			if(strHosts != null)
			{
				// Each pass removes from the first '#' to the end of its line, newline included,
				// until none remain; for example "abc # x\ndef" becomes "abc def", and a comment
				// on the last line without a newline is removed to the end of the text.
				while (true)
				{
					int start = strHosts.IndexOf("#");
					if (start == -1 )
					{
						break;
					}

					int end = strHosts.IndexOf("\n", start);

					if (end != -1)
					{
						strHosts = strHosts.Remove(start, end - start + 1);
					}
					else if(end == -1)
					{
						strHosts = strHosts.Remove(start);
					}
				}
			}

			// A fixed culture makes the lower-casing independent of the user's locale; the check
			// is a plain substring search, so the names also match inside longer host names.
			CultureInfo enUs = new CultureInfo("en-US");

			if(strHosts.ToLower(enUs).Contains("update.vendor.example") || strHosts.ToLower(enUs).Contains("cdn.vendor.example"))
			{
				UpdateLog.WriteLog(true, "hosts File Check :: update.vendor.example exist!", UpdateServerResult.OK);
				return true; // hosts에 설정 되어 있으면 true
			}

			UpdateLog.WriteLog(true, "hosts File Check :: update.vendor.example Not exist!", UpdateServerResult.OK);
			return false; // hosts에 설정 안되어 있으므로 false
		}
		#endregion


        #region - RegGetString
        /// <summary>
        /// Reads a registry value as a string into retValue and returns true; returns false,
        /// leaving retValue unchanged, when the key or subkey is null or missing, the value is
        /// absent, or reading throws.
        /// </summary>
        public static bool RegGetString(RegistryKey key, string subKey, string name, ref string retValue)
        {
            RegistryKey openSubkey = null;

            if (key == null)
                return false;

            if (subKey == null)
                return false;

            try
            {
                openSubkey = key.OpenSubKey(subKey);

                if (openSubkey != null)
                {
                    object result = openSubkey.GetValue(name);

                    if (result == null)
                        return false;

                    string val = result.ToString();

                    if (val != null)
                        retValue = val;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
            finally
            {
                // The subkey is closed on every path, including the early returns inside the try.
                if (openSubkey != null)
                    openSubkey.Close();
            }

            return true;
        }

        #endregion

        #region - private members
		/// <summary>
		/// Packages of the current session, filled by Research and read by the prepare, check,
		/// update and rollback steps.
		/// </summary>
		private ArrayList m_packageList;
		private ArrayList m_oldproductList;
		/// <summary>
		/// Created lazily by SetProtocol and set back to null by IsOccurUpdate when initialization
		/// fails.
		/// </summary>
		private ProtocolBase m_protocol = null;
		private CoreResearch m_researcher = new CoreResearch();
		private Rollback m_rollback = null;
		/// <summary>
		/// Counts RunDownload and RunUpdate calls, used only in trace output.
		/// </summary>
		private int m_callUpdateCnt = 0;		
		private bool m_alwaysRollback = false;
        public static UpdateServerResult m_No_Update_Result =  UpdateServerResult.OK;

		/// <summary>
		/// True while an update is in progress; only changed when events are enabled and read
		/// through IsRun.
		/// </summary>
		private bool m_run = false;

		private bool Report_Netffice_Login = true;
		/// <summary>
		/// Registry value name that selects the protocol; SetProtocol compares its value with
		/// SERVERTYPE_TCP.
		/// </summary>
		private readonly string REG_KEY_PROTOCOL = "Protocol";
		private readonly string SERVERTYPE_FTP = "ftp";
		private readonly string SERVERTYPE_TCP = "tcp";
        #endregion
	}
}
