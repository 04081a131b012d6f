/*
 * String identifiers for the GUI's pages; each value is spelled exactly as its member name, so a
 * rename must change both.
 */
namespace SELSALIO.SuperSignQueuing.Common
{
    public static class GUIPageType
    {
        public const string ConnectPage = "ConnectPage";
        public const string QSettingPage = "QSettingPage";
        public const string QMainPage = "QMainPage";
        public const string GeneralSetting = "GeneralSetting";
        public const string PrintSetting = "PrintSetting";
        public const string WaitingList = "WaitingList";
    }
}
