/*
 * Message key strings as constants, mostly in upper case with underscores. Most values follow
 * their member names, but several differ in prefix, tense, number or case, so match keys by value
 * rather than by member name when editing.
 */
namespace SELSALIO.SuperSignQueuing.Language
{
    public class CommonMsg
    {
        public const string ServerConnect = "SERVER_CONNECT";
        public const string ServerAutoStart = "SERVER_AUTO_START";
        public const string QueueSettingTitle = "QUEUE_SETTING_TITLE";
        public const string QueueSettingList = "QUEUE_SETTING_LIST";
        public const string QueueSettingAdd = "QUEUE_SETTING_ADD";
        /// <summary>
        /// The value starts with SERVER_ and ends with _BUTTON, although the member sits among the
        /// queue-setting keys.
        /// </summary>
        public const string QueueSettingReset = "SERVER_RESET_BUTTON";
        public const string QueueSettingDelete = "QUEUE_SETTING_DELETE";
        public const string QueueMain = "QUEUE_MAIN";
        public const string QueueMainWaiting = "QUEUE_MAIN_WAITING";
        public const string QueueLastCall = "QUEUE_LAST_CALL";
        public const string QueueLastIssued = "QUEUE_LAST_ISSUED";

        public const string QueueMainNew = "QUEUE_MAIN_NEW";
        public const string QueueMainCall = "QUEUE_MAIN_CALL";
        public const string QueueMainRecall = "QUEUE_MAIN_RECALL";
        public const string GeneralSetting = "GENERAL_SETTING";
        public const string GeneralSettingTitle = "GENERAL_SETTING_TITLE";
        /// <summary>
        /// The value lacks the GENERAL_ prefix its neighbours carry.
        /// </summary>
        public const string GeneralSettingLanguage = "SETTINGS_LANGUAGE";
        public const string GeneralSettingCaller = "GENERAL_SETTING_CALLER";
        public const string PrintTitle = "PRINT_TITLE";
        public const string PrintSettingTitle = "PRINT_SETTING_TITLE";
        public const string PrintSettingEnable = "PRINT_SETTING_ENABLE";
        public const string PrintSettingPrinter = "PRINT_SETTING_PRINTER";
        public const string PrintSettingFormat = "PRINT_SETTING_FORMAT";
        public const string PrintSettingType = "PRINT_SETTING_TYPE";
        public const string PrintSettingTypeVal = "PRINT_SETTING_TYPE_VAL";
        public const string PrintSettingHeader = "PRINT_SETTING_HEADER";
        public const string PrintSettingFooter = "PRINT_SETTING_FOOTER";
        public const string PrintSettingPreview = "PRINT_SETTING_PREVIEW";

        /// <summary>
        /// The value uses the COMMON_ prefix rather than INFORMATION_.
        /// </summary>
        public const string InformationTitle = "COMMON_INFORMATION";

        public const string WaitingListTitle = "WAITING_LIST_TITLE";
        /// <summary>
        /// These three values end in mixed case (Data, Date, Time), unlike the upper-case keys
        /// around them, and must be kept exactly as written to match anywhere the key is spelled.
        /// </summary>
        public const string WaitingListData = "WAITING_LIST_Data";
        public const string WaitingListDate = "WAITING_LIST_Date";
        public const string WaitingListTime = "WAITING_LIST_Time";
        /// <summary>
        /// This value is upper-case DELETE_QUEUE and is distinct from AlertMessage.DeleteQueue,
        /// whose value is DeleteQueue; the two classes do not share values.
        /// </summary>
        public const string DeleteQueue = "DELETE_QUEUE";
        public const string DeleteQueueMsg = "DELETE_QUEUE_MSG";
        public const string ResetQueue = "RESET_QUEUE";
        public const string ResetQueueMsg = "RESET_QUEUE_MSG";
        public const string CommonStart = "COMMON_START";
        public const string CommonClose = "COMMON_CLOSE";
        public const string CommonOpen = "COMMON_OPEN";
        public const string CommonCancel = "COMMON_CANCEL";
        public const string CommonExit = "COMMON_EXIT";
        public const string CommonOK = "COMMON_OK";
        public const string InformationPopupRights = "INFORMATION_POPUP_RIGHTS";
        public const string InformationPopupVersion = "INFORMATION_POPUP_VERSION";
        /// <summary>
        /// The value is plural, STATEMENTS, while the member name is singular.
        /// </summary>
        public const string InformationPopupStatement = "INFORMATION_POPUP_STATEMENTS";
        /// <summary>
        /// The value carries a QUEUE_SETTING_ prefix that the member name does not have.
        /// </summary>
        public const string QueueUnauthorized = "QUEUE_SETTING_UNAUTHORIZED";
        public const string ServerDisconnect = "SERVER_DISCONNECT";
        public const string ServerConnected = "SERVER_CONNECTED";
        /// <summary>
        /// This member maps to a COMMON_ key, while ServerDisconnect just above maps to
        /// SERVER_DISCONNECT; the two are separate keys.
        /// </summary>
        public const string ServerDisconnected = "COMMON_DISCONNECTED";
        /// <summary>
        /// The value ends in CONNECT, not CONNECTED.
        /// </summary>
        public const string ServerNotConnected = "SERVER_NOT_CONNECT";
        public const string QueueDeleted = "QUEUE_DELETED";
        /// <summary>
        /// This member holds the past-tense QUEUE_REISSUED, and QueueReissueMsg below extends the
        /// same stem.
        /// </summary>
        public const string QueueReissue = "QUEUE_REISSUED";
        public const string QueueVerification = "QUEUE_VERIFICATION";
        public const string QueueReissueMsg = "QUEUE_REISSUED_MSG";
        public const string CommonError = "COMMON_ERROR";
        /// <summary>
        /// These two values start with MAIN_ and put QUEUE last, the reverse of their member names.
        /// </summary>
        public const string WaitingQueue = "MAIN_WAITING_QUEUE";
        public const string RecallQueue = "MAIN_RECALL_QUEUE";
    }
}
