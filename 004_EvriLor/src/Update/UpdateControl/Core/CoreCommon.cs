/*
 * Shared logic for the update core: it reads installed products from the registry, detects a
 * confirmed user abort, downloads a product's cab and builds its filter, and compares installed
 * versions with server versions. A typical flow calls GetInstalledInfo to build the UpdateItem
 * list, then IsLatestAll or IsLatestAllAndRemove to query the server for each item, then
 * CreateFilter to fetch and parse a product cab. The server query also stores each item's CDN path
 * and encoding key, and CreateFilter later passes the item's CDN and key to the protocol. Abort
 * state is kept in static UpdatePage fields that are shared with the UI.
 */
using System;
using System.Diagnostics ;
using System.Windows ;
using System.Collections;
using EvriLor.Update.UpdateControl.Filter;
using EvriLor.Update.UpdateControl.Util;
using EvriLor.Update.UpdateControl.Protocol;

namespace EvriLor.Update.UpdateControl.Core
{
    // Core의 부모 구현부
    // 각 함수에서 Core부가 많이 갈라지니
    // Common 단위로 잘라서 구현한다.
    class CoreCommon
    {
        private string m_configPath = string.Empty;

        private static readonly string DOWNLOAD_LISTCAB_FILENAME = @"hupdate.cab";
        private static readonly string FILEEXT_CAB = @".cab";

        /// <summary>
        /// This builds one UpdateItem for each subkey of the update registry key. Subkeys whose
        /// Initialize call returns false are skipped.
        /// </summary>
        protected ArrayList GetInstalledInfo()
        {
            UpdateLog.WriteLog(true, "DEBUG: Entering CoreCommon.GetInstalledInfo()", UpdateServerResult.OK);

            ArrayList installed = new ArrayList();
            Microsoft.Win32.RegistryKey reg = null; // C++의 CRegKeyEx나 ATL의 CRegKey와 기능이 유사한 reg 구해옴.

            RegistryConfig.OpenUpdateHKLM( ref reg ); // 어떤 project에 해당되는 Update Reg를 연다.

            // If the key could not be opened, reg stays null and an empty list is returned.
            if ( reg != null )
            {
                UpdateLog.WriteLog(true, "DEBUG: Process CoreCommon.GetInstalledInfo() reg != null", UpdateServerResult.OK);

                foreach( string str in reg.GetSubKeyNames() )
                {
                    UpdateItem ui = new UpdateItem();
                    if ( ui.Initialize( str ) )
                    {
                        installed.Add( ui );
                    }
                }

                reg.Close();
            }

            UpdateLog.WriteLog(true, "DEBUG: Leaving CoreCommon.GetInstalledInfo()", UpdateServerResult.OK);
            return installed;
        }


        /// <summary>
        /// This returns true only when the step is Abort and the user has confirmed it. The first
        /// time, it asks with a UserAbortCheck dialog. If the user answers OK, the confirmation is
        /// remembered in IsAlreadyAbortCheck, so later calls return true without asking again.
        /// </summary>
        protected bool IsAbortedRun()
        {
            if ( UpdatePage.CurrentUpdateStep == UpdatePage.UpdateStepEnum.Abort )
            {
                if ( UpdatePage.IsAlreadyAbortCheck == false )
                {
                    if ( UpdatePage.MsgDialog(UpdateServerResult.UserAbortCheck) == NoticeMsgBox.ButtonType.OK )
                    {
                        UpdateLog.WriteLog("[Abort]", "Abort");
                        UpdatePage.IsAlreadyAbortCheck = true;
                        return true;
                    }
                    else
                    {
                        // When the abort is declined, the step is restored from
                        // UpdatePage.UpdateStepSave so the run carries on, and the method returns
                        // false.
                        UpdatePage.CurrentUpdateStep = UpdatePage.UpdateStepSave;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This is a convenience overload that discards the cab path produced by the main overload.
        /// </summary>
        protected FilterInterface CreateFilter(ProtocolBase protocol, UpdateItem item )
        {
            string path=string.Empty;
            return CreateFilter(protocol, item, out path);

        }
        public FilterInterface CreateFilter( ProtocolBase protocol, UpdateItem item, out string path )
        {
            UpdateLog.WriteLog(true, "DEBUG: Entering CoreCommon.CreateFilter()", UpdateServerResult.OK);
            // The cab is downloaded into a per-product folder under the download temp path. For
            // product P the path is built as the temp folder, then P, then "P.cab".
            string folder = Path.GetDownloadTempPath(); // 버전 옆에 표시되는 캐비넷이 있는 결과폴더명
            Path.AddBackslash( ref folder );
            folder += item.GetProduct();
            path = folder;
            Path.AddBackslash( ref path );
            path = path + item.GetProduct() + FILEEXT_CAB;
            UpdateServerResult ret = UpdateServerResult.Not_Set;

            Path.MakeDirectory( folder );

            // The protocol is switched to this item's CDN and key before DownloadFile is called.
            // The same key is later passed to addXml.
            protocol.SetCDN( item.GetCDN() );
            protocol.SetKey( item.GetKey() ); // protocol은 item에 있는 정보로 결정나니깐...method role에 있어서 유리해보이네
                                              
            UpdateLog.WriteLog(true, "DEBUG: Process CoreCommon.CreateFilter() downloadfile " + item.GetProduct() + FILEEXT_CAB, UpdateServerResult.OK);
            ret = protocol.DownloadFile( item.GetProduct() + FILEEXT_CAB, path );
            // If the download fails, this returns null without calling SetFilter, so the item
            // keeps any filter it already had.
            if (ret != UpdateServerResult.OK)
            {
                UpdateLog.WriteLog(true, "DEBUG: Leaving CoreCommon.CreateFilter() ", ret);
                return null;
            }

            UpdateLog.WriteLog(true, "DEBUG: Process CoreCommon.CreateFilter() addXml " + path, UpdateServerResult.OK);
            XmlManager.addXml(path, protocol.GetKey());
      
            FilterInterface filter = null;
            
            string downVersion = XmlManager.getAttribute("Main/VersionInfo", "Version", path);

            // int.Parse throws if the Version attribute is not numeric, and that exception is not
            // caught here.
            int downVerNum = int.Parse(downVersion);
            // Only version 110 produces a ConfigFilterDelta. Any other version leaves filter null.
            if( downVerNum == 110 )
            {
               filter = new EvriLor.Update.UpdateControl.Filter.Delta.ConfigFilterDelta(folder, path, item.GetProduct(), item.IsNewRelease()  );
            }

            // The item's filter is replaced even when it is null, so an unsupported version clears
            // it.
            item.SetFilter( filter );

            UpdateLog.WriteLog(true, "DEBUG: Leaving CoreCommon.CreateFilter()", UpdateServerResult.OK); 

            return filter ;
        }

        /// <summary>
        /// This checks every installed item with update version "11.0" and leaves all other items
        /// out. isLatestAll ends up false if any checked item is out of date. Items that fail with
        /// Error_Packet are added to removeList and the loop goes on. Any other result except OK or
        /// OK_Delay stops the loop and is returned. removeList must not be null.
        /// </summary>
        public UpdateServerResult IsLatestAllAndRemove(ProtocolBase protocol, ArrayList installed, ref int delayTime, ref bool isLatestAll, ref ArrayList removeList)
        {
            UpdateLog.WriteLog(true, "DEBUG: Entering CoreCommon.IsLatestAllAndRemove()", UpdateServerResult.OK);
            ArrayList productInfos = new ArrayList();
            UpdateServerResult ret = UpdateServerResult.Not_Set;

            isLatestAll = true;
            bool retIsLatest = true;
            foreach (UpdateItem item in installed)
            {
                if (item.GetUpdateVersion() == "11.0")
                {
                    ret = IsLatestProductAndRemove(protocol, item, ref delayTime, ref retIsLatest);

                    if (ret == UpdateServerResult.Error_Packet)
                    {
                        removeList.Add(item);
                    }
                    else if (ret != UpdateServerResult.OK && ret != UpdateServerResult.OK_Delay)
                    {
                        UpdateLog.WriteLog(true, "DEBUG: Leaving CoreCommon.IsLatestAllAndRemove() result != ok, ok_delay", UpdateServerResult.OK);
                        return ret;
                    }

                    if (retIsLatest == false)
                    {
                        isLatestAll = false;
                    }
                }
            }
            UpdateLog.WriteLog(true, "DEBUG: Leaving CoreCommon.IsLatestAllAndRemove()", UpdateServerResult.OK);
            return UpdateServerResult.OK;
        }

        /// <summary>
        /// This works like IsLatestAllAndRemove, except that Error_Packet does not stop the loop.
        /// Each out-of-date item adds a server version string to OldProductList.
        /// </summary>
        public UpdateServerResult IsLatestAll(ProtocolBase protocol, ArrayList installed, ref int delayTime, ref bool isLatestAll, ref ArrayList OldProductList )
        {
            ArrayList productInfos = new ArrayList();
            UpdateServerResult ret = UpdateServerResult.Not_Set;
            isLatestAll = true;
            bool retIsLatest = true;
            foreach (UpdateItem item in installed)
            {
                if (item.GetUpdateVersion() == "11.0")
                {
                    ret = IsLatestProduct(protocol, item, ref delayTime, ref retIsLatest, ref OldProductList);
                    if (ret != UpdateServerResult.OK && ret != UpdateServerResult.OK_Delay)
                    {
                        return ret;
                    }
                    if (retIsLatest == false)
                    {
                        isLatestAll = false;
                    }
                }
            }
            return UpdateServerResult.OK;
        }

        
        /// <summary>
        /// The installed version is read as "header;project;delta". For example, a local "H;5;3"
        /// compared with a server project of 5 and delta of 4 is not latest. An item whose install
        /// version has fewer than three fields is reported as latest, and the server is not
        /// queried.
        /// </summary>
        public static UpdateServerResult IsLatestProductAndRemove(ProtocolBase protocol, UpdateItem item, ref int delayTime, ref bool isLatest)
        {
            UpdateLog.WriteLog(true, "DEBUG: Entering CoreCommon.IsLatestProductAndRemove()", UpdateServerResult.OK);
            UpdateServerResult ret = UpdateServerResult.Not_Set;

            string installedVersion = item.GetInstallVersion();
            string[] tokens = installedVersion.Split(';');

            if (tokens.Length < 3 )
            {
                isLatest = true;
                return UpdateServerResult.OK;
            }

            string header = installedVersion.Split( ';' )[0];
            string projectLocal = installedVersion.Split( ';' )[1];
            string deltaLocal = installedVersion.Split( ';' )[2];

            UpdateLog.WriteLog( string.Format("DEBUG: CoreCommon.IsLatestProductAndRemove(). product == {0}, projectLocal == {1}, deltaLocal == {2}", item.GetProduct(), projectLocal, deltaLocal ), "" );
            string projectServer = string.Empty;
            string deltaServer = string.Empty;
            string key = string.Empty;
            string cdnPath = string.Empty;

            // 최신버전 확인...로컬에 설치된 버전과 서버에 업로드된 버전 비교...
            ret = protocol.GetServerProductUrl_Key_Version(protocol.GetRegServerPath(), item.GetProduct(), ref projectServer, ref deltaServer, ref key, ref cdnPath, ref delayTime );

            UpdateLog.WriteLog( string.Format("DEBUG: CoreCommon.IsLatestProductAndRemove(). product == {0}, cdnPath == {1}", item.GetProduct(), cdnPath ), "" );
            UpdateLog.WriteLog( string.Format("DEBUG: CoreCommon.IsLatestProductAndRemove(). product == {0}, projectServer == {1}, deltaServer == {2}", item.GetProduct(), projectServer, deltaServer ), "" );
            UpdateLog.WriteLog( true, string.Format("DEBUG: in CoreCommon.IsLatestProductAndRemove(). retval of protocol.GetServerProductUrl_Key_Version() => {0}", ret.ToString()), UpdateServerResult.OK );
            // The CDN path and key are stored on the item before any error check, so they are set
            // even when an error is returned below.
            item.SetCDNPath( cdnPath );
            item.SetEncodingKey( key );

            switch ( ret )
            {
                case UpdateServerResult.Error_Process_Packet00:
                case UpdateServerResult.Error_Unknown_Update_Server:
                case UpdateServerResult.Error_Recevie_Packet:
                    return ret;
                default:
                    break;
            }

            // Error_Packet is passed back so that IsLatestAllAndRemove can put this item on its
            // remove list.
            if (ret == UpdateServerResult.Error_Packet)
            {
                return ret;
            }
            // If the server reports no version, the product counts as latest and is not updated. A
            // server result not handled above also reaches this comparison and ends with OK.
            if (projectServer == string.Empty || deltaServer == string.Empty)
            {
                UpdateLog.WriteLog(string.Format("DEBUG: CoreCommon.IsLatestProductAndRemove(). product == {0}, product not exists in server", item.GetProduct(), projectServer, deltaServer), "");
                item.m_isLatest = true;
                isLatest = true;
                
            }
            else if (projectLocal == projectServer && deltaLocal == deltaServer)
            {
                UpdateLog.WriteLog( string.Format("DEBUG: CoreCommon.IsLatestProductAndRemove(). product == {0}, product is latest", item.GetProduct(), projectServer, deltaServer ), "" );
                item.m_isLatest = true;
                isLatest = true;
            }
            else
            {
                // Any difference in either the project or the delta number marks the item as out
                // of date.
                UpdateLog.WriteLog(string.Format("DEBUG: CoreCommon.IsLatestProductAndRemove(). product == {0}, product is not latest", item.GetProduct(), projectServer, deltaServer), "");
                item.m_isLatest = false;
                isLatest = false;
            }

            UpdateLog.WriteLog(true, "DEBUG: Leaving CoreCommon.IsLatestProductAndRemove()", UpdateServerResult.OK);
            return UpdateServerResult.OK;
        }

        /// <summary>
        /// This does the same comparison as IsLatestProductAndRemove but does not return
        /// Error_Packet separately. That result falls through to the version comparison like any
        /// other result not handled in the switch.
        /// </summary>
        public static UpdateServerResult IsLatestProduct(ProtocolBase protocol, UpdateItem item, ref int delayTime, ref bool isLatest, ref ArrayList OldProductList)
        {
            UpdateServerResult ret = UpdateServerResult.Not_Set;

            string installedVersion = item.GetInstallVersion();
            string[] tokens = installedVersion.Split(';');

            if (tokens.Length < 3)
            {
                isLatest = true;
                return UpdateServerResult.OK;
            }

            string header = installedVersion.Split(';')[0];
            string projectLocal = installedVersion.Split(';')[1];
            string deltaLocal = installedVersion.Split(';')[2];

            UpdateLog.WriteLog(string.Format("DEBUG: CoreCommon.IsLatestProduct(). product == {0}, projectLocal == {1}, deltaLocal == {2}", item.GetProduct(), projectLocal, deltaLocal), "");
            string projectServer = string.Empty;
            string deltaServer = string.Empty;
            string key = string.Empty;
            string cdnPath = string.Empty;

            // 최신버전 확인...로컬에 설치된 버전과 서버에 업로드된 버전 비교...
            ret = protocol.GetServerProductUrl_Key_Version(protocol.GetRegServerPath(), item.GetProduct(), ref projectServer, ref deltaServer, ref key, ref cdnPath, ref delayTime);

            UpdateLog.WriteLog(string.Format("DEBUG: CoreCommon.IsLatestProduct(). product == {0}, cdnPath == {1}", item.GetProduct(), cdnPath), "");
            UpdateLog.WriteLog(string.Format("DEBUG: CoreCommon.IsLatestProduct(). product == {0}, projectServer == {1}, deltaServer == {2}", item.GetProduct(), projectServer, deltaServer), "");
            UpdateLog.WriteLog(true, string.Format("DEBUG: in CoreCommon.IsLatestProduct(). retval of protocol.GetServerProductUrl_Key_Version() => {0}", ret.ToString()), UpdateServerResult.OK);
            item.SetCDNPath(cdnPath);
            item.SetEncodingKey(key);

            switch (ret)
            {
                case UpdateServerResult.Error_Process_Packet00:
                case UpdateServerResult.Error_Unknown_Update_Server:
                case UpdateServerResult.Error_Recevie_Packet:
                    return ret;
                default:
                    break;
            }

          

            // If the server reports no version, the product counts as latest, and nothing is added
            // to OldProductList.
            if (projectServer == string.Empty || deltaServer == string.Empty)
            {
                UpdateLog.WriteLog(string.Format("DEBUG: CoreCommon.IsLatestProduct(). product == {0}, product not exists in server", item.GetProduct(), projectServer, deltaServer), "");
                item.m_isLatest = true;
                isLatest = true;
               
            }
            else if (projectLocal == projectServer && deltaLocal == deltaServer)
            {
                UpdateLog.WriteLog(string.Format("DEBUG: CoreCommon.IsLatestProduct(). product == {0}, product is latest", item.GetProduct(), projectServer, deltaServer), "");
                item.m_isLatest = true;
                isLatest = true;
            }
            else
            {
                UpdateLog.WriteLog(string.Format("DEBUG: CoreCommon.IsLatestProduct(). product == {0}, product is not latest", item.GetProduct(), projectServer, deltaServer), "");
                item.m_isLatest = false;
                isLatest = false;
                // Entries keep the local header and take the server version and key. For example,
                // header "H", server 5 and 4, and key K give "H;5;4;K".
                OldProductList.Add(header + ";" + projectServer + ";" + deltaServer+ ";" +key);
            }

            return UpdateServerResult.OK;
        }
    }
}   
