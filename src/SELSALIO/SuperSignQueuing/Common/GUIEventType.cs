/*
 * Lists the kinds of GUI action an event can announce, with explicit values 0 to 22 so that each
 * keeps its number if members are reordered.
 */
namespace SELSALIO.SuperSignQueuing.Common
{
    /**
     * @enum GUIEventType
     * @brief GUI동작 처리 이벤트를 위한 플레그
     */
    public enum GUIEventType
    {
        ConnectServer = 0,
        AddQueue = 1,
        QueueStart = 2,
        Produce = 3,
        Consume = 4,
        CompleteList = 5,
        Recall = 6,
        Reset = 7,
        WaitList = 8,
        MainQueue = 9,
        General = 10,
        QueueSet = 11,
        LoginPage = 12,
        PrinterSettings = 13,
        Preview = 14,
        Information = 15,
        LanguageChange = 16,
        MessagePopupClose = 17,
        DeleteQueue = 18,
        ResetQueue = 19,
        /// <summary>
        /// LogViewManager sends each formatted log line with this type.
        /// </summary>
        SendLog = 20,
        SetTopmost = 21,
        MainClose = 22
    }
}
