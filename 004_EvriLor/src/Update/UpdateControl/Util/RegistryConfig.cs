using Microsoft.Win32;

namespace EvriLor.Update.UpdateControl.Util
{
    // HKLM 의 업데이트 키 (Constants.HKLM_UPDATE, 64비트 Windows 에서는 WOW6432Node 아래)
    //   값: Protocol(tcp), Server(주소:포트)
    //   <제품>: UpdateVersion, Project, Delta, ProductName, Path(설치 경로), UpdateInfoUrl
    //     <구성요소>: Project, Delta, Name, FilePath, Visible
    public class RegistryConfig
    {
        public static void OpenUpdateHKLM(ref RegistryKey key)
        {
            key = Open(string.Empty, false);
        }

        public static void OpenUpdateHKLM(ref RegistryKey key, string product, bool writable = false)
        {
            key = Open(@"\" + product, writable);
        }

        // 제품 키의 HKLM 아래 경로. 없으면 null
        public static string GetUpdateKeyPath(string product)
        {
            foreach (string root in new string[] { Constants.HKLM_UPDATE, Constants.HKLM_UPDATE_6432NODE })
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(root + @"\" + product))
                {
                    if (key != null)
                        return root + @"\" + product;
                }
            }
            return null;
        }

        private static RegistryKey Open(string sub, bool writable)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(Constants.HKLM_UPDATE + sub, writable);
            if (key == null)
                key = Registry.LocalMachine.OpenSubKey(Constants.HKLM_UPDATE_6432NODE + sub, writable);
            return key;
        }
    }
}
