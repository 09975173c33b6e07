/*
 * A plain data holder for macro procedure details, plus a macro manager whose two methods return
 * false for any input and do nothing else.
 */
namespace HwordAppModule
{
    public class VBX_MACRO_PROC_INFO
    {
        public bool bClass;
        public bool bPublic;
        public bool bHasResult;
        public bool bHasArguments;
        public string strModuleName;
        public string strProcName;
        public string strVB_Description;
        public string strVB_Invoke_func;
    }

    public class HwordVBAMacroMgrProxy
    {
        public bool LoadActiveXCtrl(HwordFrameProxy frame) { return false; }
        public bool ConnectionActiveXCtrl(HwordFrameProxy frame, bool state) { return false; }
    }
}
