/*
 * Exposes a document frame's native translation manager to managed callers, and carries translated
 * text items as TranslateData. No manager pointer is cached. Apart from the empty OnTranslateStop
 * and the dispose methods, each method asks the frame for its native frame, gets the manager from
 * that, and then either calls a Module1 routine or reads or writes a field at a fixed byte offset
 * of the manager. Neither the native frame nor the manager is null-checked before use. The class
 * holds only the frame reference, so its release methods have nothing to free.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using Hnc.Foundation;
using HwordAppModule;

namespace HwordAppModule
{
    /// <summary>
    /// Managed copy of one translation item: its id, its story type, and the source and translated
    /// text.
    /// </summary>
    public class TranslateData
    {
        public int itemId;
        public int storyType;
        public string strText;
        public string strTranslatedText;

        unsafe public TranslateData(int nItemID, int nStoryType, ushort* oriText, ushort* transText)
        {
            this.itemId = nItemID;
            this.storyType = nStoryType;
            // Both pointers are read as null-terminated 16-bit strings and copied into new managed
            // strings, so the native buffers do not need to outlive the constructor.
            this.strText = new string((char*)oriText);
            this.strTranslatedText = new string((char*)transText);
        }
    }

    public class HwordTranslateManagerProxy : IDisposable
    {
        /// <summary>
        /// The frame whose native translation manager each call looks up; set once by the
        /// constructor and not replaced.
        /// </summary>
        private HwordFrameProxy m_Frame;

        public HwordTranslateManagerProxy(HwordFrameProxy frame)
        {
            this.m_Frame = frame;
        }

        ~HwordTranslateManagerProxy()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Both release methods are empty because the object owns no native memory; it holds only
        /// the frame reference.
        /// </summary>
        private void ReleaseManaged()
        {
        }

        private void ReleaseUnmanaged()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseManaged();
            }
            else
            {
                this.ReleaseUnmanaged();
            }
            return;
        }

        /// <summary>
        /// Suppresses finalization after the explicit path; because both release methods are empty,
        /// this only avoids a finalizer run.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }

        unsafe public void OnTranslateLanguageStart()
        {
            // The native frame and then the manager are resolved again on every call, so each call
            // uses whatever manager the frame returns at that moment.
            Module1.OnTranslateLanguageStart(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        unsafe public void SetDocumentLanguageCode(int currentLanguage)
        {
            Module1.SetDocumentLanguageCode(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), currentLanguage);
        }

        unsafe public void SetTranslateLanguageCode(int currentLanguage)
        {
            Module1.SetTranslateLanguageCode(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), currentLanguage);
        }

        unsafe public void UpdateTranslateRemainAmount()
        {
            // Calls the native reset routine; the amount getters below read whatever values the
            // manager holds afterwards.
            Module1.ResetTranslationState(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        /// <summary>
        /// Reads the 32-bit int at byte offset 16 of the native manager directly, with no call; the
        /// next two getters read the adjacent ints at offsets 20 and 24.
        /// </summary>
        unsafe public int GetTranslateTotalAmount()
        {
            return *(int*)((byte*)Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()) + 16);
        }

        unsafe public int GetTranslateRemainAmount()
        {
            return *(int*)((byte*)Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()) + 20);
        }

        unsafe public int GetTranslateChargedAmount()
        {
            return *(int*)((byte*)Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()) + 24);
        }

        /// <summary>
        /// Reads the int at offset 196, which lies just past the one-byte flag at 192 that
        /// SetApplyDefaultFormat writes.
        /// </summary>
        unsafe public int GetTranslateState()
        {
            return *(int*)((byte*)Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()) + 196);
        }

        unsafe public int GetLastError()
        {
            return Module1.GetLastError(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        /// <summary>
        /// Reads an 8-byte double at offset 200, not an int like the other offset getters.
        /// </summary>
        unsafe public double GetProgressValue()
        {
            return *(double*)((byte*)Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()) + 200);
        }

        /// <summary>
        /// Writes the action code straight into the int at offset 220; no native routine is called
        /// here.
        /// </summary>
        unsafe public void OnReserveAction(int action)
        {
            *(int*)((byte*)Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()) + 220) = action;
        }

        unsafe public void OnTranslateAction()
        {
            Module1.OnTranslateAction(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        /// <summary>
        /// Only reloads the native translation options.
        /// </summary>
        unsafe public void OnTranslateStart()
        {
            Module1.ReloadTranslationOptions(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        /// <summary>
        /// Does nothing; no native routine is called on stop.
        /// </summary>
        public void OnTranslateStop()
        {
        }

        unsafe public void OnTranslateReset()
        {
            Module1.OnTranslateReset(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        /// <summary>
        /// True only when the native result is exactly 1; any other value, including other nonzero
        /// values, gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsServiceInfoFlags(int service, [MarshalAs(UnmanagedType.U1)] bool showErrorMessage)
        {
            return Module1.IsServiceInfoFlags(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), service, showErrorMessage) == 1;
        }

        unsafe public void OnAccountSetting()
        {
            Module1.OnAccountSetting(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        /// <summary>
        /// Forwards to the native resume routine.
        /// </summary>
        unsafe public void OnRefreshTranslationCapacity()
        {
            Module1.ResumeTranslation(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        unsafe public void OnExpertTranslation()
        {
            Module1.OnExpertTranslation(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        unsafe public void OnPayNowTranslation()
        {
            Module1.OnPayNowTranslation(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        unsafe public void OnTranslateHelp()
        {
            Module1.OnTranslateHelp(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        unsafe public void OnTranslateShowTooltip([MarshalAs(UnmanagedType.U1)] bool show)
        {
            Module1.OnTranslateShowTooltip(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), show);
        }

        /// <summary>
        /// Story type and item id together identify one item, matching the fields of TranslateData;
        /// the native call takes the story type first.
        /// </summary>
        unsafe public void SelectTranslationItem(int nStoryType, int nItemID)
        {
            Module1.SelectTranslationItem(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), nStoryType, nItemID);
        }

        unsafe public void SetValidData(int nStoryType, [MarshalAs(UnmanagedType.U1)] bool vaild)
        {
            Module1.SetTranslationValidData(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), nStoryType, vaild);
        }

        /// <summary>
        /// Writes the flag as a single byte at offset 192 directly; no native routine is notified.
        /// </summary>
        unsafe public void SetApplyDefaultFormat([MarshalAs(UnmanagedType.U1)] bool setApplyDefaultFormat)
        {
            *(bool*)((byte*)Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()) + 192) = setApplyDefaultFormat;
        }

        /// <summary>
        /// Each OnApply method forwards one item, given by story type and item id, to its matching
        /// native apply routine; the OnAllApply methods take no item arguments.
        /// </summary>
        unsafe public void OnApplyOverwrite(int nStoryType, int nItemID)
        {
            Module1.OnApplyOverwrite(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), nStoryType, nItemID);
        }

        unsafe public void OnApplyPreText(int nStoryType, int nItemID)
        {
            Module1.OnApplyPreText(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), nStoryType, nItemID);
        }

        unsafe public void OnApplyPostText(int nStoryType, int nItemID)
        {
            Module1.OnApplyPostText(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), nStoryType, nItemID);
        }

        unsafe public void OnApplyPreParagraph(int nStoryType, int nItemID)
        {
            Module1.OnApplyPreParagraph(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), nStoryType, nItemID);
        }

        unsafe public void OnApplyPostParagraph(int nStoryType, int nItemID)
        {
            Module1.OnApplyPostParagraph(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), nStoryType, nItemID);
        }

        unsafe public void OnApplyCopy(int nStoryType, int nItemID)
        {
            Module1.OnApplyCopy(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), nStoryType, nItemID);
        }

        unsafe public void OnApplyAsComment(int nStoryType, int nItemID)
        {
            Module1.OnApplyAsComment(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), nStoryType, nItemID);
        }

        unsafe public void OnAllApplyOverwrite()
        {
            Module1.OnAllApplyOverwrite(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        unsafe public void OnAllApplyPreParagraph()
        {
            Module1.OnAllApplyPreParagraph(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        unsafe public void OnAllApplyPostParagraph()
        {
            Module1.OnAllApplyPostParagraph(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        unsafe public void OnAllApplyAsComment()
        {
            Module1.OnAllApplyAsComment(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsOnlyHaveMainTextTranslationItems()
        {
            return Module1.IsOnlyHaveMainTextTranslationItems(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool CanTranslation(int nType)
        {
            return Module1.CanTranslation(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()), nType);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsPreviousHistory()
        {
            return Module1.IsPreviousHistory(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        unsafe public void OnPreviousHistory()
        {
            Module1.OnPreviousHistory(Module1.GetTranslationManager(this.m_Frame.GetNativeFrame()));
        }

        /// <summary>
        /// Does the same lookup that the public methods repeat inline, and returns whatever
        /// GetTranslationManager gives.
        /// </summary>
        unsafe private CHwordTranslateManager* GetNative()
        {
            return Module1.GetTranslationManager(this.m_Frame.GetNativeFrame());
        }
    }
}
