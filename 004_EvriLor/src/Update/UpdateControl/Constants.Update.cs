/*
 * Registry key paths under HKLM for the update engine's shared settings, their 32-bit WOW6432Node
 * view, and an install key.
 */
namespace EvriLor
{
    // 업데이트 엔진이 읽는 레지스트리 이름
    public partial class Constants
    {
        public const string HKLM_UPDATE = @"SOFTWARE\Talretec\Shared\TalretecUpdate";
        public const string HKLM_UPDATE_6432NODE = @"SOFTWARE\WOW6432Node\Talretec\Shared\TalretecUpdate";
        public const string regInstallPath_2020 = @"SOFTWARE\Talretec\HOffice_2020";
    }
}
