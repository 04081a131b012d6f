/*
 * Reads one value from under HKEY_LOCAL_MACHINE and returns it as text, using the 64-bit registry
 * view on a 64-bit OS so the lookup is not redirected to the 32-bit node. A missing key, a missing
 * value or any other exception is logged through LogViewManager and returns an empty string, the
 * same result as an empty stored value.
 */
using Microsoft.Win32;
using System;

namespace SELSALIO.SuperSignQueuing.Common
{
    public static class ReadRegistry
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ReadRegistry));

        public static String GetRegistryValue(String regKey, String regPath)
        {
            try
            {
                // 64비트에서도 Registry에 등록된 프로그램 경로를 찾아내기 위해서
                RegistryKey localMachine = null;
                if (Environment.Is64BitOperatingSystem)
                {
                    localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                else
                {
                    localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }
                // Both keys are disposed when the block ends, even when the return throws.
                using (localMachine)
                using (RegistryKey targetPath = localMachine.OpenSubKey(regPath, false))
                {
                    return targetPath.GetValue(regKey).ToString();
                }
            }
            catch (Exception e)
            {
                // Registry 값을 읽어들이지 못하는 예외상황 발생
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, "ReadRegistry :" + e);
                return "";
            }
        }
    }
}
