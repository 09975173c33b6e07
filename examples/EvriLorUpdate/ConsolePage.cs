// Console stand-in for EvriLor's update page (src/UpdatePage.xaml.cs, a WPF page): the static members the update
// engine calls, and the page's steps (init, notices, check, research, update, rollback) run the same way on the
// caller's thread, with the message boxes answered by Answer and written to the console.
using System;
using System.Collections;
using System.Collections.Generic;
using EvriLor.Update;
using EvriLor.Update.UpdateControl;
using EvriLor.Update.UpdateControl.Util;

namespace EvriLor
{
    /// <summary>
    /// Static steps run in order on the caller's thread: Init, GetADUri, IsLate, UpdateCheck, then
    /// DoUpdate. Each step sets CurrentUpdateStep and UpdateStepSave as it advances, and Init must
    /// come first because it creates m_updateServer.
    /// </summary>
    public class UpdatePage
    {
        public enum UpdateStepEnum
        {
            None, UpdateInit, UpdateCheckReady, UpdateCheck, DoUpdateReady, DoUpdate, Finalize, Rollback, AbortReady, Abort, Done, Error
        }

        /// <summary>
        /// Setting it to Abort from ApplyProgress is how Program stops a run while it applies.
        /// </summary>
        public static UpdateStepEnum CurrentUpdateStep = UpdateStepEnum.None;
        public static UpdateStepEnum UpdateStepSave = UpdateStepEnum.None;
        /// <summary>
        /// Cleared by Init and after each rollback.
        /// </summary>
        public static bool IsAlreadyAbortCheck = false;
        public static UpdateMain m_updateServer;

        // the button the user clicks in a message box (null: the first one offered)
        public static Func<UpdateServerResult, NoticeMsgBox.ButtonType> Answer;
        /// <summary>
        /// Every result shown in a message box, in order, for the caller to inspect.
        /// </summary>
        public static readonly List<UpdateServerResult> Dialogs = new List<UpdateServerResult>();
        /// <summary>
        /// Filled through CheckImageVisible and emptied by SetUnCheckImage.
        /// </summary>
        public static readonly List<string> CheckedItems = new List<string>();
        public static Action<double> ApplyProgress;

        public static double DownloadProgressValue { get; set; }

        public static double ApplyProgressValue
        {
            get { return s_apply; }
            // The setter both stores and reports, so a handler sees each value the moment it is
            // set, on that thread.
            set { s_apply = value; if (ApplyProgress != null) ApplyProgress(value); }
        }
        private static double s_apply;

        public static string CheckImageVisible
        {
            set { CheckedItems.Add(value); }
        }

        public static void SetUnCheckImage()
        {
            CheckedItems.Clear();
        }

        public static NoticeMsgBox.ButtonType MsgDialog(UpdateServerResult result)
        {
            Dialogs.Add(result);
            NoticeMsgBox.ButtonType buttons = PageUtil.ErrorCodeToButtonType(result);
            // With no Answer, OKCancel picks OK, RetryCancel picks Cancel, and any other button
            // set is returned unchanged; a result mapped to RetryCancel is therefore answered
            // Cancel, and nothing is retried.
            NoticeMsgBox.ButtonType selected = Answer != null ? Answer(result)
                : buttons == NoticeMsgBox.ButtonType.OKCancel ? NoticeMsgBox.ButtonType.OK
                : buttons == NoticeMsgBox.ButtonType.RetryCancel ? NoticeMsgBox.ButtonType.Cancel
                : buttons;
            Console.WriteLine("  [message] {0} [{1}] -> {2}", PageUtil.ErrorCodeToMessage(result), buttons, selected);
            return selected;
        }

        // Page_Loaded: Init and RunTypeInit
        public static void Init()
        {
            // A new engine on each call, so a second run starts from fresh state.
            m_updateServer = new UpdateMain();
            IsAlreadyAbortCheck = false;
            bool abnormalStop = m_updateServer.IsAbnormalStopped();
            bool rollbackStop = m_updateServer.IsRollbackStatus();
            // When the last run stopped abnormally or during rollback, the engine is put in
            // always-rollback mode before anything else.
            if (rollbackStop || abnormalStop)
                m_updateServer.SetAlwaysRollbackMode(true);
        }

        // GetADUri: the notices
        public static UpdateServerResult GetADUri()
        {
            UpdateServerResult result = m_updateServer.Protocol_Init();
            // Notices are fetched only when the protocol starts OK; otherwise the step stays as it
            // was and the result goes back to the caller.
            if (result == UpdateServerResult.OK)
            {
                m_updateServer.GetADUri();
                CurrentUpdateStep = UpdateStepSave = UpdateStepEnum.UpdateInit;
            }
            return result;
        }

        // IsLate: is there an update, and room for it
        public static UpdateServerResult IsLate()
        {
            UpdateServerResult result = m_updateServer.IsOccurUpdate();
            // These four results end the check early, skip the disk space test and leave the step
            // where it was.
            if (result == UpdateServerResult.Success_No_Update || result == UpdateServerResult.Error_Process_Packet00
                || result == UpdateServerResult.Error_Unknown_Update_Server || result == UpdateServerResult.Error_Recevie_Packet)
                return result;
            // The default amount of space must be free at the download temp path before the step
            // moves on.
            if (!new CheckDiskSpace().IsDefaultSizeSpaceExist(Path.GetDownloadTempPath()))
                return UpdateServerResult.Error_Not_Enough_Diskspace;
            CurrentUpdateStep = UpdateStepSave = UpdateStepEnum.UpdateCheckReady;
            return result;
        }

        // Thread_UpdateCheck and CreateUpdateList: the names of the items shown ("product" lines, then "  item version")
        public static UpdateServerResult UpdateCheck(List<string> shown)
        {
            // Set before Research, so the step is current while research runs.
            CurrentUpdateStep = UpdateStepSave = UpdateStepEnum.UpdateCheck;
            UpdateServerResult result = m_updateServer.Research();
            if (result == UpdateServerResult.OK || result == UpdateServerResult.OK_Delay)
            {
                foreach (UpdateItem item in m_updateServer.GetUpdateList())
                {
                    EvriLor.Update.UpdateControl.Filter.ProductListBase products = item.GetFilter().GetProductList();
                    // A name line is added only for an item with at least one product, then one
                    // indented line for each product that asks to be shown.
                    if (products.Count != 0)
                        shown.Add(item.GetName());
                    foreach (EvriLor.Update.UpdateControl.Filter.Delta.DeltaProductItem product in products)
                    {
                        if (product.IsShowItem() == false)
                            continue;
                        shown.Add("  " + product.GetName() + " " + product.GetNewVersion());
                    }
                }
            }
            else if (result == UpdateServerResult.OK_SelfUpdate || result == UpdateServerResult.OK_OnlySelfUpdate)
            {
                // Both self-update results are offered with the OK_SelfUpdate message; OK runs it
                // and passes whether the self update was the only one found, while any other
                // answer clears the engine.
                if (MsgDialog(UpdateServerResult.OK_SelfUpdate) == NoticeMsgBox.ButtonType.OK)
                    m_updateServer.SelfUpdate(result == UpdateServerResult.OK_OnlySelfUpdate);
                else
                    m_updateServer.Clear();
            }
            else if (result == UpdateServerResult.Error_UserAbort)
            {
                // A user abort clears quietly and no update shows nothing; every other result is
                // shown.
                m_updateServer.Clear();
            }
            else if (result != UpdateServerResult.Success_No_Update)
            {
                MsgDialog(result);
            }
            return result;
        }

        // Thread_DoUpdate, then Thread_Rollback when the run was stopped or failed
        public static UpdateServerResult DoUpdate()
        {
            CurrentUpdateStep = UpdateStepSave = UpdateStepEnum.DoUpdate;
            UpdateServerResult result = m_updateServer.RunUpdate();
            switch (result)
            {
                case UpdateServerResult.OK:
                    // Success ends at Done, clears the engine and calls ProcessStart.
                    CurrentUpdateStep = UpdateStepSave = UpdateStepEnum.Done;
                    m_updateServer.Clear();
                    m_updateServer.ProcessStart();
                    break;
                case UpdateServerResult.OK_Terminate:
                // These three results leave the step at DoUpdate, with no clear and no rollback.
                case UpdateServerResult.OK_Download:
                case UpdateServerResult.NO_Complete:
                    break;
                default:
                    // A failure is shown unless the user aborted, and then rolled back; DoRollback
                    // ends the step at Done.
                    if (result != UpdateServerResult.Error_UserAbort)
                        MsgDialog(result);
                    CurrentUpdateStep = UpdateStepSave = UpdateStepEnum.Rollback;
                    DoRollback();
                    break;
            }
            return result;
        }

        public static void DoRollback()
        {
            // Rollback is retried while it reports a missing target or a failed browser start,
            // each time after showing the NoAbort form of that message; any other result, success
            // or not, ends the loop.
            while (true)
            {
                UpdateServerResult result = m_updateServer.DoRollback();
                if (result == UpdateServerResult.Error_No_Exit_Update_Target)
                    MsgDialog(UpdateServerResult.Error_No_Exit_Update_Target_NoAbort);
                else if (result == UpdateServerResult.Error_Excute_IExplore)
                    MsgDialog(UpdateServerResult.Error_Excute_IExplore_NoAbort);
                else
                    break;
            }
            // The same end as a successful update: abort flag cleared, engine cleared, step Done,
            // ProcessStart.
            IsAlreadyAbortCheck = false;
            m_updateServer.Clear();
            CurrentUpdateStep = UpdateStepSave = UpdateStepEnum.Done;
            m_updateServer.ProcessStart();
        }
    }
}

namespace EvriLor.Update
{
    public class NoticeMsgBox
    {
        public enum ButtonType
        {
            OK, Cancel, OKCancel, Retry, RetryCancel, None,
            YesOrNo
        }
    }
}

// the WPF namespaces UpdateMain.cs imports (it uses none of their types)
namespace System.Windows.Threading { }
namespace System.Windows.Controls { }
