/*
 * Outcome codes shared by the update server protocol and the engine.
 */
namespace EvriLor.Update.UpdateControl
{
    // 업데이트 서버/엔진 처리 결과
    public enum UpdateServerResult
    {
        Not_Set,
        OK,
        /// <summary>
        /// ProtocolTCP returns this for a version reply whose delay is positive.
        /// </summary>
        OK_Delay,
        OK_Download,
        OK_SelfUpdate,
        OK_OnlySelfUpdate,
        OK_Terminate,
        Success_No_Update,
        NO,
        NO_Complete,
        UserAbortCheck,
        Error_UserAbort,
        /// <summary>
        /// ProtocolTCP returns this for a missing or malformed Server value and for failed or
        /// timed-out connects.
        /// </summary>
        Error_Unknown_Update_Server,
        Error_Process_Packet00,
        Error_Recevie_Packet,
        Error_Packet,
        Error_No_Cabinet_File,
        Error_Cannot_Apply_Cabinet,
        Error_Cannot_Create_Update_Engnie,
        Error_Not_Enough_Diskspace,
        Error_No_Exit_Update_Target,
        Error_No_Exit_Update_Target_NoAbort,
        Error_Excute_IExplore,
        Error_Excute_IExplore_NoAbort
    }
}
