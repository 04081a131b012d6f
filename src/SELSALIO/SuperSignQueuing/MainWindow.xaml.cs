/*
 * Runs a single-instance tray application whose settings window connects to a queue server over a
 * websocket and mirrors that server's queues in a local database. Page and popup events arrive at
 * GUIEventHandler, which builds JSON requests and sends them through NetworkHandler. Server
 * messages come back through NetworkEventHandler, are moved onto the dispatcher thread, and
 * ResponseWebSocket turns them into database changes, page refreshes, sounds and printed tickets.
 * The MainPage frame's Content picks the settings page and window size; setting it to null hides
 * this window and leaves the queue main page in front. Startup runs the constructor (logging,
 * database, mutex), then Window_Initialized (pages, events, tray, language), then Window_Loaded
 * (optional auto-connect).
 */
using log4net;
using log4net.Config;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using SuperSignQueuing.Common.EventArgs;
using SuperSignQueuing.Common.WebSocketArgs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using SELSALIO.SuperSignQueuing;
using SELSALIO.SuperSignQueuing.Common;
using SELSALIO.SuperSignQueuing.Manager.DataManager;
using SELSALIO.SuperSignQueuing.Manager.DataManager.DAO;
using SELSALIO.SuperSignQueuing.Manager.DataManager.VO;
using SELSALIO.SuperSignQueuing.Manager.NetworkManager;
using SELSALIO.SuperSignQueuing.Manager.SystemManager;
using SELSALIO.SuperSignQueuing.Properties;
using Forms = System.Windows.Forms;

namespace SELSALIO.SuperSignQueuing
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Logger for this class. Every handler passes it to LogViewManager.SetLogger rather than
        /// writing to it directly.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Sound files are loaded relative to the working directory. PlaySound picks one by index:
        /// 0 plays this one for a produced ticket, 1 plays the call sound for consume, and 2 plays
        /// the recall sound.
        /// </summary>
        private SoundPlayer sound_new = new SoundPlayer("Sound/new.wav");
        private SoundPlayer sound_call = new SoundPlayer("Sound/call.wav");
        private SoundPlayer sound_recall = new SoundPlayer("Sound/recall.wav");

        /// <summary>
        /// Set from DataHandler.InitDB in the constructor. Window_Initialized shuts the application
        /// down when it is still false.
        /// </summary>
        private bool isInitializedDatabase = false;

        /// <summary>
        /// Auto-start flag taken from the stored "auto" setting. A value of 1 makes Window_Loaded
        /// connect at startup and makes an approved "init" response start the default queue.
        /// </summary>
        private int auto = 0;
        /// <summary>
        /// Set once a getQueueStatus response has shown the queue main page, and cleared on logout.
        /// Open_Click and the tray double-click use it, together with Owner, to decide which window
        /// to bring forward.
        /// </summary>
        private bool isQConnected = false;

        /// <summary>
        /// The print fields are written by PrintingEventHandler. PrintImage and
        /// WebBrowser_DocumentCompleted read them later, on the print thread, and each new print
        /// overwrites them.
        /// </summary>
        private string header;
        private string content;
        private string footer;
        private string printerName;
        private string queueType;
        private string queueName;

        /// <summary>
        /// Thread of the most recent print job. It is overwritten on every print, so
        /// TerminatePrintHandler can only reach the latest one.
        /// </summary>
        private Thread th;
        /// <summary>
        /// Named mutex held for the life of the process. Duplicate_execution uses it so only the
        /// first instance builds its UI.
        /// </summary>
        private Mutex mutex = null;

        /// <summary>
        /// Created in SetTrayIcon. LanguageChangeApply rebuilds its context menu, and Exit_Click
        /// hides and disposes it.
        /// </summary>
        private NotifyIcon tray;

        /// <summary>
        /// The pages and popups are all created in Window_Initialized and are null before it runs.
        /// Code that can run earlier, such as ChangeServerPage, checks queueMainPage for null.
        /// </summary>
        private ServerPage serverPage;
        private QueueSettingPage queueSetPage;
        private QueueMainPage queueMainPage;
        private WaitingListPage waitingListPage;
        private GeneralSettingPage generalSettingPage;

        private InformationPopup infoPopup;
        private MessagePopup messagePopup;

        /// <summary>
        /// Owns the websocket connection. It is replaced with null on exit, so a GUI event that
        /// reaches it afterwards fails inside GUIEventHandler's try block.
        /// </summary>
        private NetworkHandler networkHandler;
        private PrintSettingPage printSettingPage;
        private PrintPreview printPreview;
        private LogViewerWindow logViewerWindow;
        /// <summary>
        /// Registers a global hotkey. Window_Initialized binds Ctrl plus the numeric-pad Divide key
        /// to KeyboardHookEventHandler.
        /// </summary>
        private KeyboardHook keyboardHook = new KeyboardHook();

        /// <summary>
        /// Fallback version text. Window_Initialized replaces it with the stored "version" setting
        /// when that setting is not null.
        /// </summary>
        private string swVersion = "4.1.0";

        public MainWindow()
        {
            try
            {
                // Loads log4net settings from the application configuration before anything logs.
                XmlConfigurator.Configure();
                // Log-view events are routed into the same GUIEventHandler that serves every page,
                // so they are told apart only by GUIEventType.
                LogViewManager.LogViewEvent += GUIEventHandler;
                DataHandler.InitClientStore();
                // The result is only stored here. The decision to continue or shut down is made in
                // Window_Initialized.
                isInitializedDatabase = DataHandler.InitDB();
                // Must run before anything touches XAML elements, because it calls
                // InitializeComponent only when this process gets the mutex. A second instance
                // asks the application to shut down instead.
                Duplicate_execution("SELSALIO SuperSign Q-Manager");

                // 저장된 창 위치가 현재 화면 영역 안에 있을 때만 복원
                double savedTop = SELSALIO.SuperSignQueuing.Properties.Settings.Default.settings_y;
                // The saved position is the RestoreBounds left and top that Window_Closing stored
                // in user settings.
                double savedLeft = SELSALIO.SuperSignQueuing.Properties.Settings.Default.settings_x;
                // RestoreBounds of a window that was never shown is Rect.Empty, whose coordinates
                // are positive infinity. Such values are skipped so the default startup position
                // stays.
                if (!double.IsInfinity(savedTop) && !double.IsInfinity(savedLeft))
                {
                    // Builds one bounding box around all monitors. Example: a 1920x1080 screen at
                    // (0,0) and another at (1920,0) give x 0..3840 and y 0..1080. A saved left of
                    // 2500 and top of 300 is restored, while a left of 4000 keeps the default
                    // position.
                    Screen[] screens = Screen.AllScreens;
                    int minX = int.MaxValue;
                    int minY = int.MaxValue;
                    int maxX = int.MinValue;
                    int maxY = int.MinValue;
                    foreach (Screen screen in screens)
                    {
                        Rectangle bounds = screen.Bounds;
                        int x = bounds.X;
                        int y = bounds.Y;
                        int width = bounds.Width;
                        int height = bounds.Height;
                        if (x < minX) minX = x;
                        if (x + width > maxX) maxX = x + width;
                        if (y < minY) minY = y;
                        if (y + height > maxY) maxY = y + height;
                    }
                    // Only the top-left corner is tested against the union box, not against any
                    // single screen, and the bounds are inclusive at both ends.
                    if (savedLeft >= minX && savedLeft <= maxX && savedTop >= minY && savedTop <= maxY)
                    {
                        Top = savedTop;
                        Left = savedLeft;
                    }
                }
                // Persists the user settings file, whether or not the position was applied.
                SELSALIO.SuperSignQueuing.Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the window object is still created.
                // Window_Initialized then decides whether the application runs.
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, ex);
            }
        }

        private void Window_Initialized(object sender, System.EventArgs e)
        {
            // When database setup failed, the application shuts down without building any pages.
            if (!isInitializedDatabase)
            {
                System.Windows.Application.Current.Shutdown();
            }
            else
            {
                try
                {
                    // Every page and popup is created before any handler is attached. SetTrayIcon,
                    // ChangeServerPage and SelectCulture below all dereference these objects.
                    networkHandler = new NetworkHandler();
                    serverPage = new ServerPage();
                    queueSetPage = new QueueSettingPage();
                    queueMainPage = new QueueMainPage();
                    waitingListPage = new WaitingListPage();
                    generalSettingPage = new GeneralSettingPage();
                    printSettingPage = new PrintSettingPage();
                    printPreview = new PrintPreview();
                    logViewerWindow = new LogViewerWindow();
                    messagePopup = new MessagePopup();
                    infoPopup = new InformationPopup();

                    // The hotkey opens the Q-Manager windows from anywhere through Open_Click,
                    // even while this window has no focus.
                    keyboardHook.KeyPressed += KeyboardHookEventHandler;
                    keyboardHook.RegisterHotKey(ModifierKeys.Control, Forms.Keys.Divide);

                    // Almost every page and popup reports through GUIEventHandler; only
                    // NetworkHandler has its own handler. Adding a page means raising a
                    // GUIEventArgs with a new or existing GUIEventType.
                    serverPage.ConnectEvent += GUIEventHandler;
                    networkHandler.NetworkEvent += NetworkEventHandler;
                    queueSetPage.AddQueueEvent += GUIEventHandler;
                    queueMainPage.QueueMainEvent += GUIEventHandler;
                    waitingListPage.WaitQueueEvent += GUIEventHandler;
                    generalSettingPage.GeneralSetEvent += GUIEventHandler;
                    infoPopup.InfopopupEvent += GUIEventHandler;
                    printSettingPage.PreviewEvent += GUIEventHandler;
                    printPreview.CloseEvent += GUIEventHandler;
                    messagePopup.MessagePopupEvent += GUIEventHandler;

                    // The tray icon must exist before SelectCulture, because LanguageChangeApply
                    // rebuilds its menu and sets flow direction on the popups.
                    SetTrayIcon();
                    // Starts on the server connection page, sized 378x462 by ChangeServerPage.
                    ChangeServerPage();
                    // Applies the language chosen on the server page. This also localises the tray
                    // menu and sets right-to-left layout where needed.
                    SelectCulture(serverPage.selectedLanguage);

                    Dictionary<string, string> settings = InformationDAO.GetInformation();
                    // A stored null keeps the built-in version. The "version" key itself must
                    // exist, because the Dictionary indexer throws when a key is missing, and the
                    // catch below would then shut the application down.
                    swVersion = settings["version"] == null ? swVersion : settings["version"].ToString();
                    // U+200E left-to-right marks wrap the title so the version text keeps its
                    // order when the window uses right-to-left layout.
                    title.Text = settingMain.Title = "\u200ELG SuperSign Q-Manager(SW ver." + swVersion + ")\u200E";
                }
                catch (Exception ex)
                {
                    // Any failure while building the pages ends the application; the error is
                    // logged afterwards.
                    System.Windows.Application.Current.Shutdown();
                    LogViewManager.SetLogger(log, LogViewManager.LogType.Error, ex);
                }
            }
        }

        /// <summary>
        /// 전체 Buttom에 대한 Click Event, MenuChange Event를 처리하는 handler
        /// </summary>
        private void GUIEventHandler(object sender, System.EventArgs e)
        {
            // Every sender must pass GUIEventArgs. Any other EventArgs type fails the cast and is
            // only logged at debug level by the catch at the end.
            try
            {
                // eventArgs type에 대한 처리
                GUIEventType eventType = ((GUIEventArgs)e).eventType;
                string eventData = ((GUIEventArgs)e).eventData;
                int eventInt = ((GUIEventArgs)e).eventInt;
                bool eventBool = ((GUIEventArgs)e).eventBool;
                string qCode = ((GUIEventArgs)e).qCode;

                // The settings are re-read from the database on every event, so values saved by
                // other pages take effect at once.
                Dictionary<string, string> settings = InformationDAO.GetInformation();
                // The stored caller name may carry U+200E marks for display; they are stripped
                // before the name is sent to the server.
                string caller = settings["caller"].Replace("\u200E", "");

                // Server UUID stored by the "init" response. It scopes the local queue deletes in
                // MessagePopupClose.
                string serverUUID = settings["serverUUID"];
                JObject queueJson;
                JArray listArray;
                JObject optionJson;
                switch (eventType)
                {
                    case GUIEventType.ConnectServer:
                        // Any existing connection is closed before a new one is opened, so
                        // reconnecting never leaves two sockets open.
                        networkHandler.TerminateNetworkHandler();
                        var soketUrl = eventData.Replace("http", "ws");
                        networkHandler.Connect(soketUrl + "/SuperSignElite-w/queue");
                        // The "init" request carries empty list and option objects. Its reply is
                        // handled in the "init" case of ResponseWebSocket, which checks approval
                        // and stores the server UUID.
                        networkHandler.SendMessage(DataHandler.GetWebSocketBody(new JArray(), new JObject(), "init", "init").ToString());
                        break;
                    // Sends the typed code for verification. A C200 reply stores each returned
                    // queue locally; any other result opens the IncorrectQueue popup.
                    case GUIEventType.AddQueue:
                        queueJson = new JObject();
                        queueJson.Add("code", eventData);
                        listArray = new JArray();
                        listArray.Add(queueJson);
                        networkHandler.SendMessage(DataHandler.GetWebSocketBody(listArray, new JObject(), "codeVerification", eventData).ToString());
                        break;
                    // is_waiting 1 with getItemList asks for the waiting items. The reply opens
                    // the queue main page and loads the waiting list. The null-conditional lets
                    // the auto-start path run before a handler exists without throwing.
                    case GUIEventType.QueueStart:
                        queueJson = new JObject();
                        queueJson.Add("code", eventData);
                        queueJson.Add("is_waiting", 1);
                        listArray = new JArray();
                        listArray.Add(queueJson);
                        optionJson = new JObject();
                        optionJson.Add("getItemList", 1);
                        networkHandler?.SendMessage(DataHandler.GetWebSocketBody(listArray, optionJson, "getQueueStatus", eventData).ToString());
                        break;
                    // Requests a new ticket with empty item data. The reply, or a server event,
                    // triggers the print and the "new" sound.
                    case GUIEventType.Produce:
                        queueJson = new JObject();
                        queueJson.Add("code", eventData);
                        queueJson.Add("q_item_data", "");
                        listArray = new JArray();
                        listArray.Add(queueJson);
                        networkHandler.SendMessage(DataHandler.GetWebSocketBody(listArray, new JObject(), "produceQueue", eventData).ToString());
                        break;
                    // eventInt carries the item id being called, and caller identifies this
                    // station. The reply plays the call sound.
                    case GUIEventType.Consume:
                        queueJson = new JObject();
                        queueJson.Add("code", eventData);
                        queueJson.Add("q_item_id", eventInt);
                        queueJson.Add("caller", caller);
                        listArray = new JArray();
                        listArray.Add(queueJson);
                        networkHandler.SendMessage(DataHandler.GetWebSocketBody(listArray, new JObject(), "consumeQueue", eventData).ToString());
                        break;
                    // Same status request as QueueStart but with is_waiting 0. The reply does not
                    // load the waiting list page.
                    case GUIEventType.CompleteList:
                        queueJson = new JObject();
                        queueJson.Add("code", eventData);
                        queueJson.Add("is_waiting", 0);
                        listArray = new JArray();
                        listArray.Add(queueJson);
                        optionJson = new JObject();
                        optionJson.Add("getItemList", 1);
                        networkHandler.SendMessage(DataHandler.GetWebSocketBody(listArray, optionJson, "getQueueStatus", eventData).ToString());
                        break;
                    // Same payload shape as Consume, sent as "recall". The reply plays the recall
                    // sound.
                    case GUIEventType.Recall:
                        queueJson = new JObject();
                        queueJson.Add("code", eventData);
                        queueJson.Add("q_item_id", eventInt);
                        queueJson.Add("caller", caller);
                        listArray = new JArray();
                        listArray.Add(queueJson);
                        networkHandler.SendMessage(DataHandler.GetWebSocketBody(listArray, new JObject(), "recall", eventData).ToString());
                        break;
                    case GUIEventType.WaitList:
                        // Setting Content triggers MainPage_ContentRendered, which resizes this
                        // window to 552x582 and shows it.
                        MainPage.Content = waitingListPage;
                        break;
                    case GUIEventType.MainQueue:
                        GoToMain(eventData);
                        break;
                    case GUIEventType.MainClose:
                        // With two null arguments the compiler picks the RoutedEventArgs overload,
                        // the more specific one. This runs the per-page close-button logic, not
                        // the application exit that the tray menu's EventArgs overload performs.
                        Exit_Click(null, null);
                        break;
                    case GUIEventType.LoginPage:
                        // Logging out repeats the NetworkEventType.Logout handling: drop the
                        // socket, show the red not-connected status, disable the main page, and
                        // return to the server page.
                        networkHandler.TerminateNetworkHandler();
                        serverPage.Connectstatus.Text = FindLanguage("SERVER_NOT_CONNECT", "");
                        serverPage.Connectstatus.Foreground = new SolidColorBrush(Colors.Red);
                        isQConnected = false;
                        queueMainPage.IsEnabled = false;
                        ChangeServerPage();
                        break;
                    case GUIEventType.General:
                        MainPage.Content = generalSettingPage;
                        break;
                    case GUIEventType.QueueSet:
                        ChangeQueueSettingPage(false);
                        break;
                    case GUIEventType.PrinterSettings:
                        MainPage.Content = printSettingPage;
                        break;
                    case GUIEventType.Preview:
                        // Content is set before SetPrintinfo so the preview is already the
                        // displayed page. The window is then brought out of a minimized or
                        // maximized state.
                        MainPage.Content = printPreview;
                        printPreview.SetPrintinfo();
                        WindowState = WindowState.Normal;
                        break;
                    case GUIEventType.Information:
                        // Clearing the main page's settings selection lets the same entry be
                        // chosen again later.
                        queueMainPage.setting.SelectedIndex = -1;
                        Information_Click(null, null);
                        break;
                    case GUIEventType.LanguageChange:
                        SelectCulture(eventData);
                        break;
                    case GUIEventType.DeleteQueue:
                        // The popup is owned by this window and centred using its current bounds.
                        // Both grids stay disabled until the matching MessagePopupClose event
                        // re-enables them.
                        messagePopup.Owner = this;
                        // popup이 나타나는 위치를 지정
                        messagePopup.OpenMessagePopup("DeleteQueue", eventData, "", Left, Top, Width, Height);
                        mainGrid.IsEnabled = false;
                        queueMainPage.QMainGrid.IsEnabled = false;
                        break;
                    case GUIEventType.ResetQueue:
                        messagePopup.Owner = this;
                        // popup이 나타나는 위치를 지정
                        messagePopup.OpenMessagePopup("ResetQueue", eventData, "", Left, Top, Width, Height);
                        mainGrid.IsEnabled = false;
                        queueMainPage.QMainGrid.IsEnabled = false;
                        break;
                    case GUIEventType.MessagePopupClose:
                        // eventData names the kind of popup that closed, and qCode names the queue
                        // it concerned. Every kind, including IncorrectQueue, ends by re-enabling
                        // both grids.
                        if (eventData == "DeleteQueue")
                        {
                            QueueVO queue = new QueueVO()
                            {
                                queueCode = qCode,
                                serverUUID = serverUUID
                            };
                            // The delete is local only; no request goes to the server. It matches
                            // the rows on both the queue code and the stored server UUID.
                            QueueDAO.Delete(queue);
                            queueSetPage.AddQueueList();
                            // When the deleted queue is the one shown on the main page, the
                            // selection is cleared and the main page is hidden. Owner is cleared
                            // so this window can show on its own without being tied to a hidden
                            // owner.
                            if (queueMainPage.selectedCode == qCode)
                            {
                                queueMainPage.selectedCode = "";
                                queueMainPage.selectedId = -1;
                                ChangeQueueSettingPage(true);
                                //Q-manager Window is hide when Q is not selected (SupersignV2-6435)
                                queueMainPage.Hide();
                                Owner = null;
                                Show();
                                Activate();
                            }
                            else
                            {
                                // Any other queue is deleted silently, and the main page just
                                // reloads its list.
                                queueMainPage.Page_Loaded(null, null);
                            }
                            // Clearing the default code means a later auto-start does not request
                            // a queue that no longer exists locally.
                            if(settings["defaultQcode"] == qCode)
                            {
                                var defaultQcode = new InformationVO()
                                {
                                    infoKey = "defaultQcode",
                                    infoValue = ""
                                };
                                InformationDAO.Update(defaultQcode);
                            }
                        }
                        else if (eventData == "ResetQueue")
                        {
                            queueJson = new JObject();
                            queueJson.Add("code", qCode);
                            listArray = new JArray();
                            listArray.Add(queueJson);
                            // The reset itself happens on the server. Its reply is handled in
                            // ResponseWebSocket's shared status branch.
                            networkHandler.SendMessage(DataHandler.GetWebSocketBody(listArray, new JObject(), "resetQueue", qCode).ToString());
                        }
                        else if(eventData == "DeleteQueueByQSR")
                        {
                            // The server already removed the rows in the "deleteQueue" response.
                            // Closing this popup only resets the UI, the same way as a local
                            // delete of the selected queue.
                            queueMainPage.selectedCode = "";
                            queueMainPage.selectedId = -1;
                            ChangeQueueSettingPage(true);
                            queueSetPage.AddQueueList();
                            //Q-manager Window is hide when Q is not selected in SettingWindow (SupersignV2-6435)
                            queueMainPage.Hide();
                            Owner = null;
                            Show();
                            Activate();
                        }
                        else if(eventData == "ReissueQueue")
                        {
                            //Q-manager Window is hide when Q is not selected in SettingWindow (SupersignV2-6435)
                            queueMainPage.selectedCode = "";
                            // The reissued code was already removed locally in the "reIssueCode"
                            // response, so this branch only resets the UI.
                            queueMainPage.selectedId = -1;
                            ChangeQueueSettingPage(true);
                            queueSetPage.AddQueueList();
                            queueMainPage.Hide();
                            Owner = null;
                            Show();
                            Activate();
                        }
                        // Runs for every popup kind, so a popup that closes always leaves the
                        // window usable again.
                        mainGrid.IsEnabled = true;
                        queueMainPage.QMainGrid.IsEnabled = true;
                        break;
                    case GUIEventType.SetTopmost:
                        // The popups follow the window's topmost setting so they are not hidden
                        // behind it.
                        Topmost = eventBool;
                        messagePopup.Topmost = eventBool;
                        infoPopup.Topmost = eventBool;
                        break;
                    case GUIEventType.SendLog:
                        logViewerWindow?.ViewLog(eventData);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logged at debug level only. A failed request or cast leaves the UI as it was,
                // without telling the user.
                LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, ex);
            }
        }

        /// <summary>
        /// Swaps the language resource dictionary and sets the thread cultures. It must run on the
        /// UI thread, because it changes that thread's culture and touches XAML elements.
        /// </summary>
        public void SelectCulture(string culture)
        {
            // List all our resource dictionaries here
            var resourceDictionaryList = new List<ResourceDictionary>();

            // Only dictionaries already merged into application resources can be chosen; nothing
            // is loaded from disk here.
            foreach (ResourceDictionary dictionary in System.Windows.Application.Current.Resources.MergedDictionaries)
            {
                resourceDictionaryList.Add(dictionary);
            }

            // Find the dictionary we want, by matching the URI
            string requestedCulture = string.Format("GUI/Language/Language.{0}.xaml", culture);
            var resourceDictionary =
                resourceDictionaryList
                    .FirstOrDefault(d => d.Source.OriginalString == requestedCulture);

            if (resourceDictionary == null)
            {
                // Culture not found, let's use English.
                requestedCulture = "GUI/Language/Language.en.xaml";
                resourceDictionary =
                    resourceDictionaryList
                        .FirstOrDefault(d => d.Source.OriginalString == requestedCulture);
            }

            // If nothing has been found, then our satellite assemblies are missing/corrupted
            // Should never happen but let's fail silently than throw an exception.
            if (resourceDictionary != null)
            {
                // Removing the dictionary and adding it back moves it to the end of
                // MergedDictionaries. WPF searches later merged dictionaries first, so its keys
                // override the other languages for DynamicResource lookups.
                System.Windows.Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }

            // Force wpf thread to use the new language
            culture = culture.Replace('_', '-');
            // CreateSpecificCulture turns a neutral name into a specific one, such as "en" into
            // "en-US". Setting DigitSubstitution to None keeps Western digits in formatted
            // numbers.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(culture);
            Thread.CurrentThread.CurrentCulture.NumberFormat.DigitSubstitution = DigitShapes.None;

            // The UI culture may stay neutral. Its TextInfo.IsRightToLeft decides whether
            // LanguageChangeApply mirrors the layout.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture.NumberFormat.DigitSubstitution = DigitShapes.None;
            LanguageChangeApply(Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft);
        }

        /// <summary>
        /// Re-applies texts set in code-behind, because resource lookup alone does not refresh
        /// them. All pages, popups and the tray must already exist, so this runs only after
        /// Window_Initialized.
        /// </summary>
        public void LanguageChangeApply(bool isRightToLeft)
        {
            // 공통 텍스트 설정
            if (serverPage.Connectstatus.Text.ToString() != "")
            {
                serverPage.Connectstatus.Text = FindLanguage("SERVER_NOT_CONNECT", "");
            }
            // The main page keeps its queue kind in DataContext as "1" for waiting or "2" for
            // recall. Any other value leaves the label untranslated.
            if (queueMainPage.queueType.DataContext.ToString() == "1")
            {
                queueMainPage.queueType.Text = FindLanguage("MAIN_WAITING_QUEUE", "");
            }
            else if (queueMainPage.queueType.DataContext.ToString() == "2")
            {
                queueMainPage.queueType.Text = FindLanguage("MAIN_RECALL_QUEUE", "");
            }

            // tray 아이콘 우클릭메뉴 생성
            var open = FindLanguage("COMMON_OPEN", "");
            var information = FindLanguage("COMMON_INFORMATION", "");
            var exit = FindLanguage("COMMON_EXIT", "");
            // MenuItem captions are plain strings, so the tray menu is rebuilt with fresh captions
            // rather than updated. The tray is null when this runs before SetTrayIcon.
            if (tray != null)
            {
                tray.ContextMenu = new ContextMenu();
                tray.ContextMenu.MenuItems.Add(new MenuItem(open, Open_Click));
                tray.ContextMenu.MenuItems.Add(new MenuItem(information, Information_Click));
                tray.ContextMenu.MenuItems.Add(new MenuItem(exit, Exit_Click));
            }

            // Mirrors the settings window, the main page and both popups together, so all visible
            // surfaces share one direction.
            if (isRightToLeft)
            {
                settingMain.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                queueMainPage.mainwindow.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                messagePopup.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                infoPopup.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                settingMain.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                queueMainPage.mainwindow.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                messagePopup.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                infoPopup.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }

        private void ChangeQueueSettingPage(bool GUI)
        {
            // The flag passes to the queue setting page unchanged. MainPage_ContentRendered then
            // resizes this window to 632x552 and disables the main page.
            queueSetPage.GUIChange(GUI);
            MainPage.Content = queueSetPage;
        }

        private void ChangeServerPage()
        {
            // The server page is the only page that ChangeServerPage sizes directly; its 378x462
            // size is set at the end.
            MainPage.Content = serverPage;
            // Q-Manager가 열려 있으면 닫기
            if (queueMainPage != null)
            {
                // Hides the main page and forgets its selection, so queue events received later no
                // longer match any selected id.
                queueMainPage.Hide();
                queueMainPage.selectedCode = "";
                queueMainPage.selectedId = -1;
            }
            SetWindowSize(378, 462, true);
        }

        /// <summary>
        /// Sets both the minimum size and the current size to the given values, so the user can
        /// enlarge the window but not shrink it below the page's layout. The enable flag sets
        /// whether the main page stays usable behind this window.
        /// </summary>
        private void SetWindowSize(double width, double height, bool enable)
        {
            MinWidth = width;
            MinHeight = height;
            Width = width;
            Height = height;
            WindowState = WindowState.Normal;
            if (queueMainPage != null)
            {
                queueMainPage.IsEnabled = enable;
                //parent change for zindex
                if (queueMainPage.IsVisible) Owner = queueMainPage;
                else Owner = null;
                if (queueMainPage.Topmost) Topmost = true;
                else Topmost = false;
            }
            // Any page change therefore also shows and activates this window, even if it was
            // hidden.
            Show();
            Activate();
        }

        private void KeyboardHookEventHandler(object sender, KeyPressedEventArgs e)
        {
            // Only Ctrl combined with the numeric-pad Divide key is handled. The hotkey is
            // registered for that key alone, and the switch ignores others.
            if (e.Modifier == ModifierKeys.Control)
            {
                // '/' key ->  log viewer
                switch (e.Key)
                {
                    case Forms.Keys.Divide:
                        LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, "KeyboardHookEventHandler Show Q-Manager");
                        Open_Click(null, null);
                        break;
                }
            }
        }

        /// <summary>
        /// The event args are cast outside the try block, so an args type other than
        /// NetworkEventArgs throws back to whoever raised the event.
        /// </summary>
        private void NetworkEventHandler(object sender, System.EventArgs e)
        {
            NetworkEventType eventType = ((NetworkEventArgs)e).eventType;
            string eventData = ((NetworkEventArgs)e).eventData;

            try
            {
                // Network events may arrive on a non-UI thread. Invoke runs the handling on the
                // dispatcher thread and blocks the raiser until it finishes, so server messages
                // are processed one at a time.
                Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                {
                    switch (eventType)
                    {
                        case NetworkEventType.Response:
                            LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, "NetworkEventHandler :" + eventData);
                            // An empty or null payload is only logged. Malformed JSON throws from
                            // Parse and is logged by the catch below.
                            if (eventData != "" && eventData != null)
                            {
                                JObject response = JObject.Parse(eventData);
                                Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                                {
                                    ResponseWebSocket(response);
                                })
                                );
                            }
                            break;
                        case NetworkEventType.Logout:
                            // The handling matches the LoginPage GUI event exactly, so a dropped
                            // connection and a user logout leave the same state.
                            Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                            {
                                networkHandler.TerminateNetworkHandler();
                                serverPage.Connectstatus.Text = FindLanguage("SERVER_NOT_CONNECT", "");
                                serverPage.Connectstatus.Foreground = new SolidColorBrush(Colors.Red);
                                isQConnected = false;
                                queueMainPage.IsEnabled = false;
                                ChangeServerPage();
                            })
                            );
                            break;
                        case NetworkEventType.Login:
                            Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                            {
                                // Clearing the status text is how a successful login is recorded.
                                // LanguageChangeApply treats any non-empty status as "not
                                // connected".
                                serverPage.Connectstatus.Text = "";
                            })
                            );
                            break;
                    }
                })
                );
            }
            catch (Exception ex)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, "NetworkEventHandler :" + ex);
            }
        }

        /// <summary>
        /// Every message is an envelope with info, command, data, option and type fields. These are
        /// read before the try block, so a missing field throws to NetworkEventHandler, which logs
        /// it. resultCode "C200" marks success throughout.
        /// </summary>
        private void ResponseWebSocket(JObject res)
        {
            JObject info = JObject.Parse(res["info"].ToString());
            string command = res["command"].ToString();
            JArray data = JArray.Parse(res["data"].ToString());
            JObject option = JObject.Parse(res["option"].ToString());
            // The settings are read once per message. Values that this method itself updates in
            // the database are not reflected in this copy.
            Dictionary<string, string> settings = InformationDAO.GetInformation();
            string type = res["type"].ToString();
            try
            {
                string approvalStatus;
                JObject queue;
                QueueVO queueVO, exQueueVO;
                QueueStatus queueStatus;
                JObject q;
                string resultCode;
                Dictionary<string, string> settingData;
                QueueVO selectedQ;

                switch (command)
                {
                    case "init":
                        // Only data[0] is checked. Any approvalStatus other than "approval" leaves
                        // the server page in place and stores nothing.
                        approvalStatus = JObject.Parse(data[0].ToString())["approvalStatus"].ToString();
                        if (approvalStatus == "approval")
                        {
                            ChangeQueueSettingPage(true);
                            // An empty "auto" setting keeps the current value of the field. A
                            // non-numeric value throws, and the catch below then skips storing the
                            // server UUID.
                            if (settings["auto"] != "") auto = int.Parse(settings["auto"]);
                            if (auto == 1)
                            {
                                // Auto-start requests the stored default queue, using the same
                                // path as pressing start on the queue setting page.
                                GUIEventHandler(this, new GUIEventArgs(GUIEventType.QueueStart, settings["defaultQcode"]));
                            }

                            // Stores the server's UUID. Later local inserts, updates and deletes
                            // of queues are scoped by it.
                            var serverUUid = new InformationVO() { infoKey = "serverUUID", infoValue = info["uuid"].ToString() };
                            InformationDAO.Update(serverUUid);
                        }
                        break;
                    case "codeVerification":
                        if (res["resultCode"].ToString() == "C200")
                        {
                            for (int i = 0; i < data.Count; i++)
                            {
                                // Each returned queue is keyed by its code. The code the user
                                // typed is kept as inputCode next to the server's code.
                                queue = JObject.Parse(data[i].ToString());

                                queueVO = new QueueVO()
                                {
                                    inputCode = queueSetPage.QCodeText.Text,
                                    queueCode = queue["code"].ToString(),
                                    queueID = int.Parse(queue["q_id"].ToString()),
                                    queueName = queue["q_name"].ToString(),
                                    permission = queue["permission"].ToString(),
                                    queueType = int.Parse(queue["q_type"].ToString()),
                                    queueDataType = int.Parse(queue["q_data_type"].ToString()),
                                    isGrouping = int.Parse(queue["grouping"].ToString()),
                                    unauthorized = 0,
                                    serverUUID = info["uuid"].ToString()
                                };

                                // A stored record whose queueCode is null is treated as "not
                                // stored", which picks Insert; otherwise the row is updated.
                                // Re-verifying a known code therefore refreshes its name and types
                                // and clears unauthorized.
                                exQueueVO = QueueDAO.GetQueueByCode(queueVO.queueCode);

                                if (exQueueVO.queueCode == null)
                                    QueueDAO.Insert(queueVO);
                                else
                                    QueueDAO.Update(queueVO);
                            }
                            // Both lists reload only after all returned queues are saved.
                            queueSetPage.AddQueueList();
                            queueMainPage.Page_Loaded(null, null);
                        }
                        else
                        {
                            // A failed verification opens the IncorrectQueue popup over this
                            // window. Closing it re-enables the grids through MessagePopupClose.
                            messagePopup.Owner = this;
                            // popup이 나타나는 위치를 지정
                            messagePopup.OpenMessagePopup("IncorrectQueue", "", "", Left, Top, Width, Height);
                            mainGrid.IsEnabled = false;
                            queueMainPage.QMainGrid.IsEnabled = false;
                        }
                        break;
                    // These five commands share one reply shape: a list of queue status objects,
                    // decoded by GetQueueStatus.
                    case "getQueueStatus":
                    case "produceQueue":
                    case "consumeQueue":
                    case "recall":
                    case "resetQueue":
                        if (res["resultCode"].ToString() == "C200")
                        {
                            // Only the last element's status survives the loop. Example: with two
                            // entries in data, the second one drives everything below. The
                            // requests built in GUIEventHandler send exactly one queue.
                            queueStatus = new QueueStatus();
                            for (int i = 0; i < data.Count; i++)
                            {
                                queue = JObject.Parse(data[i].ToString());
                                queueStatus = GetQueueStatus(queue);
                            }

                            // "response" answers this client's own request. "event" is pushed by
                            // the server when the queue changes, including changes made by other
                            // clients.
                            if (type == "response")
                            {
                                queueMainPage.isRecieveResponse = true;

                                // A per-item resultCode inside data[0] is separate from the
                                // envelope's resultCode. A missing value counts as an empty string
                                // and falls through to the command checks.
                                resultCode = JObject.Parse(data[0].ToString())["resultCode"] == null ? "" : JObject.Parse(data[0].ToString())["resultCode"].ToString();
                                if (resultCode == "C401")
                                {
                                    queueMainPage.DrawItem();
                                    break; // Duplication TAG를 중복 확인시 출력 실행 및 소리 실행 X
                                }
                                else if (command == "produceQueue")
                                {
                                    settingData = InformationDAO.GetInformation();
                                    QueueVO queueData = QueueDAO.GetQueueByCode(queueStatus.QueueCode);
                                    // The requesting client prints locally only while printing is
                                    // enabled and the remote printer option is off. With remote
                                    // printing on, printing happens in the "event" branch instead,
                                    // on every client showing that queue. This branch prints
                                    // QItemData; the event branch prints LastWaitData.
                                    if (settingData["printEnable"] == "1" && settingData["remotePrinter"] != "1")
                                        PrintingEventHandler(this, new PrinterEventArgs(settingData["printerName"], settingData["queueType"], settingData["printHeader"], settingData["printFooter"], queueData.queueName, queueStatus.QItemData));
                                    PlaySound(0);
                                }
                                else if (command == "consumeQueue")
                                {
                                    PlaySound(1);
                                }
                                else if (command == "recall")
                                {
                                    PlaySound(2);
                                }
                                else if (command == "getQueueStatus")
                                {
                                    // The status is applied to the main page first. For a
                                    // waiting-queue status, clearing MainPage.Content makes
                                    // MainPage_ContentRendered hide this window.
                                    queueMainPage.SelectQueueItem(queueStatus, command);
                                    if (queueStatus.IsWaiting == 1)
                                    {
                                        waitingListPage.WaitQueueLoad(queueStatus.QueueItems);
                                        MainPage.Content = null;
                                    }

                                    // Marks the connection as live and makes this window owned by
                                    // the main page, so Open_Click brings the main page forward
                                    // from then on.
                                    queueMainPage.IsEnabled = true;
                                    queueMainPage.Page_Loaded(null, null);
                                    queueMainPage.Show();
                                    queueMainPage.Activate();
                                    isQConnected = true;
                                    Owner = queueMainPage;
                                }
                            }
                            else if (type == "event")
                            {
                                // Events for queues other than the one on the main page are
                                // ignored. Their status is not stored locally.
                                if (queueMainPage.selectedId == queueStatus.QueueID)
                                {
                                    if (command == "produceQueue")
                                    {
                                        settingData = InformationDAO.GetInformation();
                                        var queueData = QueueDAO.GetQueueByCode(queueMainPage.selectedCode);
                                        // The print uses the main page's selected code to find the
                                        // queue name, which matches the event's queue because of
                                        // the id check above.
                                        if (settingData["printEnable"] == "1" && settingData["remotePrinter"] == "1")
                                            PrintingEventHandler(this, new PrinterEventArgs(settingData["printerName"], settingData["queueType"], settingData["printHeader"], settingData["printFooter"], queueData.queueName, queueStatus.LastWaitData));
                                    }
                                    queueMainPage.SelectQueueItem(queueStatus, command);
                                    if (queueStatus.IsWaiting == 1)
                                    {
                                        waitingListPage.WaitQueueLoad(queueStatus.QueueItems);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //auto start 관련 처리
                            if (res["resultCode"].ToString() == "C401")
                            {
                                queueMainPage.isRecieveResponse = true;
                            }
                            else
                            {
                                queueMainPage.isRecieveResponse = true;

                                // The callback is read as the requested queue code. The matching
                                // local row is flagged unauthorized, and it is updated only when a
                                // stored row exists.
                                string requestQcode = res["callback"].ToString();
                                // qcode verify fail
                                selectedQ = QueueDAO.GetQueueByCode(requestQcode);
                                selectedQ.unauthorized = 1;
                                selectedQ.serverUUID = info["uuid"].ToString();
                                if (selectedQ.queueCode != null)
                                    QueueDAO.Update(selectedQ);

                                queueSetPage.AddQueueList();
                                queueMainPage.Page_Loaded(null, null);

                                // disconnect에서도 로그인화면으로 넘어가기때문에 여기서는 처리하지않음
                            }
                        }
                        break;
                    case "deleteQueue":
                        // Server-side deletions arrive by q_id, so every local queue with that id
                        // is removed. A missing q_id becomes -1 and a missing name becomes empty.
                        if (res["resultCode"].ToString() == "C200")
                        {
                            for (int i = 0; i < data.Count; i++)
                            {
                                q = JObject.Parse(data[i].ToString());

                                int qid = q["q_id"] == null ? -1 : int.Parse(q["q_id"].ToString());
                                string qname = q["q_name"] == null ? "" : q["q_name"].ToString();

                                List<QueueVO> qinfo = QueueDAO.GetQueueListById(qid);
                                // Clears the default queue code when any stored queue with this id
                                // is the default. The loop stops at the first match, since only
                                // one default exists.
                                for (int j = 0; j < qinfo.Count; j++)
                                {
                                    if (settings["defaultQcode"] == qinfo[j].queueCode)
                                    {
                                        var defaultQcode = new InformationVO()
                                        {
                                            infoKey = "defaultQcode",
                                            infoValue = ""
                                        };
                                        InformationDAO.Update(defaultQcode);
                                        break;
                                    }
                                }
                                QueueVO queueDto = new QueueVO()
                                {
                                    queueName = qname,
                                    queueID = qid,
                                    serverUUID = info["uuid"].ToString()
                                };

                                QueueDAO.DeleteByQid(queueDto);

                                if (queueMainPage != null)
                                {
                                    // When the deleted queue is the one on the main page, the
                                    // DeleteQueueByQSR popup tells the user. Its close event
                                    // resets the selection, so the UI reset is deferred until the
                                    // popup is dismissed.
                                    if (queueMainPage.selectedId == qid)
                                    {
                                        double qLeft = 0;
                                        double qTop = 0;
                                        double qWidth = 0;
                                        double qHeight = 0;
                                        // The popup is owned by, and centred on, whichever window
                                        // is visible: the main page if shown, otherwise this
                                        // window.
                                        if (queueMainPage.IsVisible)
                                        {
                                            messagePopup.Owner = queueMainPage;
                                            // popup이 나타나는 위치를 지정
                                            qLeft = queueMainPage.Left;
                                            qTop = queueMainPage.Top;
                                            qWidth = queueMainPage.Width;
                                            qHeight = queueMainPage.Height;
                                        }
                                        else
                                        {
                                            messagePopup.Owner = this;
                                            qLeft = Left;
                                            qTop = Top;
                                            qWidth = Width;
                                            qHeight = Height;
                                        }
                                        // popup이 나타나는 위치를 지정
                                        messagePopup.OpenMessagePopup("DeleteQueueByQSR", "", qname, qLeft, qTop, qWidth, qHeight);
                                        mainGrid.IsEnabled = false;
                                        queueMainPage.QMainGrid.IsEnabled = false;
                                    }
                                    else
                                    {
                                        // Deleting an unselected queue only refreshes both lists.
                                        queueSetPage.AddQueueList();
                                        queueMainPage.Page_Loaded(null, null);
                                    }
                                }
                            }
                        }
                        break;
                    case "updateQueue":
                        if (res["resultCode"].ToString() == "C200")
                        {
                            for (int i = 0; i < data.Count; i++)
                            {
                                q = JObject.Parse(data[i].ToString());

                                // Updates arrive by q_id as well. Only the name and server UUID
                                // are passed to UpdateByQid.
                                int qid = q["q_id"] == null ? -1 : int.Parse(q["q_id"].ToString());
                                string qname = q["q_name"] == null ? "" : q["q_name"].ToString();

                                QueueVO queueDto = new QueueVO()
                                {
                                    queueName = qname,
                                    queueID = qid,
                                    serverUUID = info["uuid"].ToString()
                                };

                                QueueDAO.UpdateByQid(queueDto);

                                // Update가 반영되서 표시되어야 페이지를 다시 load해줌
                                queueSetPage.AddQueueList();
                                queueMainPage.Page_Loaded(null, null);
                            }
                        }
                        break;
                    case "reIssueCode":
                        // A reissued code replaces the old one on the server, so the old code's
                        // local row is deleted by code and the user must add the new code again.
                        if (res["resultCode"].ToString() == "C200")
                        {
                            for (int i = 0; i < data.Count; i++)
                            {
                                q = JObject.Parse(data[i].ToString());

                                string qcode = q["code"] == null ? "" : q["code"].ToString();
                                string qname = q["q_name"] == null ? "" : q["q_name"].ToString();
                                QueueVO queueDto = new QueueVO()
                                {
                                    queueName = qname,
                                    queueCode = qcode,
                                    serverUUID = info["uuid"].ToString()
                                };

                                QueueDAO.Delete(queueDto);

                                // Like the other delete paths, the default code is cleared when it
                                // pointed at the removed queue.
                                if (settings["defaultQcode"] == qcode)
                                {
                                    var defaultQcode = new InformationVO()
                                    {
                                        infoKey = "defaultQcode",
                                        infoValue = ""
                                    };
                                    InformationDAO.Update(defaultQcode);
                                }

                                if (queueMainPage != null)
                                {
                                    // Only the queue currently selected on the main page triggers
                                    // the ReissueQueue popup; other queues just refresh both
                                    // lists.
                                    if (queueMainPage.selectedCode == qcode)
                                    {
                                        double qLeft = 0;
                                        double qTop = 0;
                                        double qWidth = 0;
                                        double qHeight = 0;
                                        if (queueMainPage != null && queueMainPage.IsVisible)
                                        {
                                            messagePopup.Owner = queueMainPage;
                                            qLeft = queueMainPage.Left;
                                            qTop = queueMainPage.Top;
                                            qWidth = queueMainPage.Width;
                                            qHeight = queueMainPage.Height;
                                        }
                                        else
                                        {
                                            messagePopup.Owner = this;
                                            qLeft = Left;
                                            qTop = Top;
                                            qWidth = Width;
                                            qHeight = Height;
                                        }
                                        // popup이 나타나는 위치를 지정
                                        messagePopup.OpenMessagePopup("ReissueQueue", "", qname, qLeft, qTop, qWidth, qHeight);
                                        mainGrid.IsEnabled = false;
                                        queueMainPage.QMainGrid.IsEnabled = false;
                                    }
                                    else
                                    {
                                        queueSetPage.AddQueueList();
                                        queueMainPage.Page_Loaded(null, null);
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // Errors inside the handled commands are logged. Changes already written to the
                // database before the error are not rolled back.
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, "ResponseWebSocket :" + e);
            }
        }

        /// <summary>
        /// Converts one status object into a QueueStatus, defaulting each missing field. Example:
        /// {"code":"A1","q_id":7} gives QueueID 7, IsWaiting 1, WaitingCount 0, LastWaitId -1 and
        /// an empty item list. A field that is present but not numeric throws a FormatException to
        /// the caller.
        /// </summary>
        private QueueStatus GetQueueStatus(JObject queue)
        {
            QueueStatus queueStatus = new QueueStatus();
            // The item list is re-parsed from its string form, so it may arrive either as a JSON
            // array or as a string holding one.
            JArray data = queue["q_item_list"] == null ? new JArray() : JArray.Parse(queue["q_item_list"]?.ToString());
            List<QueueItem> queueItems = new List<QueueItem>();

            queueStatus.QueueCode = queue["code"] == null ? "" : queue["code"].ToString();
            queueStatus.QueueID = queue["q_id"] == null ? -1 : int.Parse(queue["q_id"].ToString());
            // A missing is_waiting defaults to 1, so the reply is treated as a waiting-queue
            // status, which opens the waiting list for getQueueStatus.
            queueStatus.IsWaiting = queue["is_waiting"] == null ? 1 : int.Parse(queue["is_waiting"]?.ToString());
            queueStatus.WaitingCount = queue["waiting_count"] == null ? 0 : int.Parse(queue["waiting_count"].ToString());
            queueStatus.QueueType = queue["q_type"] == null ? 1 : int.Parse(queue["q_type"].ToString());
            queueStatus.QueueDataType = queue["q_data_type"] == null ? 1 : int.Parse(queue["q_data_type"].ToString());
            queueStatus.LastWaitId = queue["last_waiting_q_item_id"] == null ? -1 : int.Parse(queue["last_waiting_q_item_id"].ToString());
            queueStatus.LastWaitData = queue["last_waiting_q_item_data"] == null ? "" : queue["last_waiting_q_item_data"]?.ToString();
            queueStatus.LastDoneId = queue["last_done_q_item_id"] == null ? -1 : int.Parse(queue["last_done_q_item_id"].ToString());
            queueStatus.LastDoneData = queue["last_done_q_item_data"] == null ? "" : queue["last_done_q_item_data"]?.ToString();
            queueStatus.QItemID = queue["q_item_id"] == null ? -1 : int.Parse(queue["q_item_id"].ToString());
            queueStatus.QItemData = queue["q_item_data"] == null ? "" : queue["q_item_data"].ToString();
            queueStatus.Ctime = queue["ctime"] == null ? 0 : long.Parse(queue["ctime"].ToString());
            queueStatus.Mtime = queue["mtime"] == null ? 0 : long.Parse(queue["mtime"].ToString());


            // Items keep the server's order and each missing field gets its own default: id -1,
            // empty data, time 0.
            for (int i = 0; i < data.Count; i++)
            {
                JObject queueItem = JObject.Parse(data[i].ToString());
                QueueItem item = new QueueItem()
                {
                    QueueItemId = queueItem["q_item_id"] == null ? -1 : int.Parse(queueItem["q_item_id"].ToString()),
                    QueueItemData = queueItem["q_item_data"] == null ? "" : queueItem["q_item_data"].ToString(),
                    Ctime = queueItem["ctime"] == null ? 0 : long.Parse(queueItem["ctime"].ToString())
                };

                queueItems.Add(item);
            }

            queueStatus.QueueItems = queueItems;

            return queueStatus;
        }

        /// <summary>
        /// FindResource throws when the key is missing from every dictionary. Callers here pass ""
        /// as the argument, so list has one element and string.Format runs; text without
        /// placeholders comes back unchanged.
        /// </summary>
        public string FindLanguage(string key, params object[] list)
        {
            string res = (string)FindResource(key);
            if (list.Length == 0) return res;
            else return string.Format(res, list);
        }

        /// <summary>
        /// The sound setting is re-read on every call, so toggling it applies to the next ticket.
        /// Any type other than 0, 1 or 2 plays nothing.
        /// </summary>
        private void PlaySound(int type)
        {
            try
            {
                Dictionary<string, string> settingData = InformationDAO.GetInformation();
                if(settingData["sound"] == "1")
                {
                    if(type == 0)
                    {
                        // SoundPlayer.Play returns at once and plays in the background, so a new
                        // sound stops the one already playing on this player.
                        sound_new.Play();
                    }
                    else if(type == 1)
                    {
                        sound_call.Play();
                    }
                    else if(type == 2)
                    {
                        sound_recall.Play();
                    }
                }
            }
            catch (Exception e)
            {
                // A missing or unreadable sound file is only logged at debug level; the queue
                // update that triggered the sound is not affected.
                LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, e);
            }
        }

        /// <summary>
        /// Copies the print request into the shared fields and starts the print. Header, content
        /// and footer must not be null, because Replace is called on them; a null throws into
        /// ResponseWebSocket's catch.
        /// </summary>
        private void PrintingEventHandler(object sender, System.EventArgs e)
        {
            printerName = ((PrinterEventArgs)e).printerName;
            // Spaces become &nbsp; so runs of spaces survive HTML whitespace collapsing, and < and
            // > are escaped so text is not read as tags. For example, "No 12 <A>" becomes
            // "No&nbsp;12&nbsp;&lt;A&gt;".
            header = ((PrinterEventArgs)e).printHeader.Replace(" ", "&nbsp;").Replace("<", "&lt;").Replace(">", "&gt;"); // 특수문자 처리
            content = ((PrinterEventArgs)e).printContent.Replace(" ", "&nbsp;").Replace("<", "&lt;").Replace(">", "&gt;");
            footer = ((PrinterEventArgs)e).printFooter.Replace(" ", "&nbsp;").Replace("<", "&lt;").Replace(">", "&gt;");
            // The type selects the ticket layout in PrintImage: "A" prints the number alone, while
            // "B" adds the queue name above it.
            queueType = ((PrinterEventArgs)e).printType;
            queueName = ((PrinterEventArgs)e).queueName;
            PrintImage();
        }

        private void PrintImage()
        {
            string source = "";
            if (queueType == "A")
            {
                // Layout A: header and footer at 25px around the ticket content in a 50px heading,
                // all centred in Arial.
                source = String.Format(@"
                <!DOCTYPE html>
                <html>
                    <head>
                        <mate charest=""utf-8"" />
                    </head>
                    <body>
                        <h2 style=""word-wrap: break-word; text-align:center; font-family:Arial; font-size:25px"">{0}</h2>
                        <br>
                        <h1 style=""word-wrap: break-word; text-align:center; font-family:Arial; font-size:50px"">{1}</h1>
                        <br>
                        <h2 style=""word-wrap: break-word; text-align:center; font-family:Arial; font-size:25px"">{2}</h2>
                    </body>
                </html>
                ", header, content, footer);
            }
            else if (queueType == "B")
            {
                // Layout B prints the queue name and the content on two lines of one 50px heading.
                // break-all lets a long name wrap anywhere within the 270-pixel page width.
                source = String.Format(@"
                <!DOCTYPE html>
                <html>
                    <head>
                        <mate charest=""utf-8"" />
                    </head>
                    <body>
                        <h2 style=""word-wrap: break-word; text-align:center; font-family:Arial; font-size:25px"">{0}</h2>
                        <br>
                        <h2 style=""word-wrap: break-word; word-break: break-all; text-align:center; font-family:Arial; font-size:50px"">{1}<br>{2}</h2>
                        <br>
                        <h2 style=""word-wrap: break-word; text-align:center; font-family:Arial; font-size:25px"">{3}</h2>
                    </body>
                </html>
                ", header, queueName, content, footer);
            }
            // StartBrowser returns straight away; the actual printing finishes later on its own
            // thread.
            StartBrowser(source);
            Console.ReadLine();
        }


        private void StartBrowser(string source)
        {
            // The WebBrowser control needs an STA thread with its own message loop.
            // Application.Run keeps that loop pumping so DocumentCompleted fires, and it runs
            // until WebBrowser_DocumentCompleted ends it after printing, or Forms.Application.Exit.
            th = new Thread(
                new ThreadStart(() =>
                {
                    // The control lives entirely on the print thread. It is created, filled,
                    // measured and disposed there, never touched from the UI thread.
                    WebBrowser web = new WebBrowser();
                    web.ScrollBarsEnabled = false;
                    web.IsWebBrowserContextMenuEnabled = true;
                    web.AllowNavigation = true;
                    // Printing starts only from DocumentCompleted, which fires after DocumentText
                    // has been rendered inside the message loop below.
                    web.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WebBrowser_DocumentCompleted);
                    web.DocumentText = source;   // 미리보기 HTML Code
                    // This height only gives the control room to lay out the page. The printed
                    // height comes from the document's scroll height in
                    // WebBrowser_DocumentCompleted.
                    web.Height = 2500;
                    // Blocks here until ExitThread in WebBrowser_DocumentCompleted ends this
                    // thread's loop; the control is disposed after that.
                    Forms.Application.Run();
                    web.Dispose();
                }
                )
            );
            // WebBrowser is a COM control and needs a single-threaded apartment, which must be set
            // before Start.
            th.SetApartmentState(ApartmentState.STA);
            th.Start();
        }

        public void TerminatePrintHandler()
        {
            try
            {
                // Only the most recent print thread is reachable through th. Exceptions are
                // swallowed so the exit path that calls this carries on.
                if (th != null)
                {
                    th.Abort();
                    Forms.Application.Exit();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on the print thread. It measures the rendered page, captures it to a bitmap 270
        /// pixels wide, and prints that image on a custom-sized page.
        /// </summary>
        private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            WebBrowser web = (WebBrowser)sender;
            // The 40 extra pixels leave room for the 20-pixel top offset used when drawing.
            // Example: a 300-pixel body gives a 270x340 bitmap, drawn from y 20, so the content
            // ends at 320, inside the 340-unit page.
            int webHeight = web.Document.Body.ScrollRectangle.Height + 40;
            using (Bitmap bitmap = new Bitmap(270, webHeight))
            {
                web.DrawToBitmap(bitmap, new Rectangle(0, 0, 270, webHeight));
                PrintDocument printDoc = new PrintDocument();
                try
                {
                    printDoc.PrinterSettings.PrinterName = printerName;
                    printDoc.PrintPage += (send, arg) => { arg.Graphics.DrawImage(bitmap, 0, 20, 270, webHeight); };
                    // PaperSize takes hundredths of an inch, so 270 means a 2.7-inch-wide paper
                    // whose length follows the ticket's height.
                    printDoc.DefaultPageSettings.PaperSize = new PaperSize("First custom size", 270, webHeight);
                    printDoc.Print();
                    // The captured image is also saved as filename.png in the working directory,
                    // replacing the previous ticket's file each time.
                    bitmap.Save("filename.png", ImageFormat.Png);
                }
                catch (Exception ex)
                {
                    // Printer errors are logged only; the thread still ends below.
                    LogViewManager.SetLogger(log, LogViewManager.LogType.Error, "Print :" + ex);
                }
                finally
                {
                    printDoc.Dispose();
                }
            }
            // Ends this thread's message loop, so Application.Run in StartBrowser returns and the
            // control is disposed.
            Forms.Application.ExitThread();
        }


        /// <summary>
        /// tray 아이콘 생성
        /// </summary>
        public void SetTrayIcon()
        {
            // A tray icon keeps the application reachable while both windows are hidden. Closing
            // this window only hides it.
            tray = new NotifyIcon();
            tray.ContextMenu = new ContextMenu();
            tray.Icon = Properties.Resources.Q_manager_default;
            tray.Visible = true;
            var open = FindLanguage("COMMON_OPEN", "");
            var information = FindLanguage("COMMON_INFORMATION", "");
            var exit = FindLanguage("COMMON_EXIT", "");

            // Hover text with the version from Window_Initialized, which at this point may still
            // be the built-in default.
            tray.Text = "SELSALIO SuperSign Q-Manager " + swVersion;
            tray.ContextMenu.MenuItems.Add(new MenuItem(open, Open_Click));
            tray.ContextMenu.MenuItems.Add(new MenuItem(information, Information_Click));
            tray.ContextMenu.MenuItems.Add(new MenuItem(exit, Exit_Click));

            // Double-clicking the icon does the same as the Open menu item, but only for the left
            // mouse button.
            tray.DoubleClick += ContextMenu_DoubleClick;
        }

        // tray 아이콘 우클릭 메뉴에 대한 event처리
        private void Information_Click(object sender, System.EventArgs e)
        {
            // popup이 나타나는 위치를 지정
            if (queueMainPage != null && queueMainPage.IsVisible && !IsVisible)
                infoPopup.Owner = queueMainPage;
            else infoPopup.Owner = this;
            // The popup is owned by the main page only when that page is visible and this window
            // is hidden; otherwise this window owns it. Both grids are disabled while it is open.
            infoPopup.OpenInformationPopup();
            mainGrid.IsEnabled = false;
            queueMainPage.QMainGrid.IsEnabled = false;
        }

        /// <summary>
        /// Full application exit, used by the tray menu. The icon is hidden before disposal so it
        /// leaves the notification area at once. The socket and print thread are stopped before WPF
        /// shuts down, and an external process kill follows as a final step.
        /// </summary>
        public void Exit_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (tray != null)
                {
                    tray.Visible = false;
                    tray?.Dispose();
                }

                networkHandler.TerminateNetworkHandler();
                TerminatePrintHandler();
                networkHandler = null;
                System.Windows.Application.Current.Shutdown();
                KillSuperSignQManager();
            }
            catch (Exception)
            {
                // Even when cleanup throws, the process is still terminated.
                KillSuperSignQManager();
                GC.Collect();
            }
        }

        /// <summary>
        /// Starts the command-line kill tool described by the Executable constants, without a
        /// window. If starting it fails, processes with the matching name are killed directly and
        /// each one is logged.
        /// </summary>
        public static void KillSuperSignQManager()
        {
            try
            {
                Process taskKill = new Process();
                taskKill.StartInfo = new ProcessStartInfo(Executable.TaskKill);
                taskKill.StartInfo.CreateNoWindow = true;
                taskKill.StartInfo.Arguments = String.Format(Executable.TerminateCommandFormat, Executable.SuperSignQManager);
                taskKill.StartInfo.UseShellExecute = false;
                taskKill.Start();
            }
            catch (Exception)
            {
                Process[] procs = Process.GetProcessesByName(Executable.SuperSignQManager);
                foreach (Process proc in procs)
                {
                    LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, "Kill SuperSignQManager fail : " + proc.ProcessName);
                    proc.Kill();
                }
            }
        }

        /// <summary>
        /// Shared by the tray menu and the global hotkey, and marshalled to the dispatcher because
        /// the tray can call it from WinForms code.
        /// </summary>
        public void Open_Click(object sender, System.EventArgs e)
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                // With no settings page showing, or with a live queue connection that owns this
                // window, the main page is what the user wants, so it is restored and activated.
                if (MainPage.Content == null || (isQConnected == true && Owner != null))
                {
                    queueMainPage.WindowState = WindowState.Normal;
                    queueMainPage.Show();
                    queueMainPage.Focus();
                    queueMainPage.Activate();
                }
                else
                {
                    //parent change for zindex
                    if (queueMainPage.IsVisible) Owner = queueMainPage;
                    WindowState = WindowState.Normal;
                    Show();
                    this.Focus();
                    Activate();
                }
            })
            );
        }

        // tray 아이콘 double click event
        private void ContextMenu_DoubleClick(Object sender, System.EventArgs args)
        {
            // NotifyIcon raises DoubleClick with WinForms mouse arguments. The cast relies on
            // that, and the right button is ignored.
            if (((Forms.MouseEventArgs)args).Button == MouseButtons.Left)
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
                {
                    // The window choice repeats Open_Click exactly, so a change to one should be
                    // made in the other.
                    if (MainPage.Content == null || (isQConnected == true && Owner != null))
                    {
                        queueMainPage.WindowState = WindowState.Normal;
                        queueMainPage.Show();
                        queueMainPage.Focus();
                        queueMainPage.Activate();
                    }
                    else
                    {
                        //parent change for zindex
                        if (queueMainPage.IsVisible) Owner = queueMainPage;
                        WindowState = WindowState.Normal;
                        Show();
                        this.Focus();
                        Activate();
                    }
                })
                );
            }
        }

        #region UI_Event

        /// <summary>
        /// window 창이  drag할 수 있도록함
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down, which this handler guarantees.
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }

        /// <summary>
        /// 설정화면의 Close버튼을 누르면 각 현재 페이지의 이벤트 실행
        /// </summary>
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            // Close-button logic for the current page: the settings window hides or saves,
            // depending on which page is open. The application exits only through the tray menu's
            // Exit.
            if (MainPage.Content == queueSetPage)
            {
                // 실행중일때는 숨김, 그렇지 않으면 save 하고 숨김
                if (queueSetPage.isStarting)
                {
                    Owner = null;
                    Hide();
                }
                else queueSetPage.Start_Click(null, null);
            }
            else if (MainPage.Content == generalSettingPage)
            {
                // General settings, print settings and preview each run their own close or back
                // handler, which then raises the GUI event for the next page.
                generalSettingPage.Close_Click(null, null);
            }
            else if (MainPage.Content == printSettingPage)
            {
                printSettingPage.Pre_Click(null, null);
            }
            else if (MainPage.Content == printPreview)
            {
                printPreview.Close_Click(null, null);
            }
            else if (MainPage.Content == waitingListPage)
            {
                // Leaving the waiting list clears Content, which hides this window through
                // MainPage_ContentRendered and re-enables the main page. Focus moves to the title
                // so no control keeps keyboard focus.
                MainPage.Content = null;
                Keyboard.Focus(title);
                queueMainPage.IsEnabled = true;
            }
            else if (MainPage.Content == serverPage)
            {
                // On the server page, closing only hides the window; the application stays in the
                // tray.
                Owner = null;
                Hide();
            }
        }

        private void GoToMain(string page)
        {
            // Clearing Content hides this window through MainPage_ContentRendered. The main page
            // is then enabled and shown in front.
            Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                MainPage.Content = null;
                Keyboard.Focus(title);
                queueMainPage.IsEnabled = true;
                queueMainPage.Show();
                // Only returns from queue settings or general settings redraw the main page,
                // because those pages can change what it displays.
                if (page == "QSettingPage" || page == "GeneralSetting")
                {
                    queueMainPage.Page_Loaded(null, null);
                    queueMainPage.DrawItem();
                    queueMainPage.DrawPanel();
                }
            })
            );
        }

        //Main form이 초기화 되고 실행되는 event
        // autostart 설정이 되어 있는 경우 해당 Q 실행
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs after the window is created. A non-numeric "auto" falls back to 0, and a value
            // of 1 connects to the stored URL; the "init" reply then starts the default queue.
            try
            {
                Dictionary<string, string> settings = InformationDAO.GetInformation();
                if (settings["auto"] != "")
                {
                    try
                    {
                        auto = int.Parse(settings["auto"]);
                    }
                    catch (Exception ex)
                    {
                        LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, ex);
                        auto = 0;
                    }
                }
                if (auto == 1)
                {
                    GUIEventHandler(this, new GUIEventArgs(GUIEventType.ConnectServer, settings["URL"]));
                }
            }
            catch (Exception ex)
            {
                //표시할 대기열이 없는 경우 
                ChangeServerPage();
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, "Window_Loaded :" + ex);
            }
        }

        private void MainPage_ContentRendered(object sender, System.EventArgs e)
        {
            // back button click시 page 넘어가는 키
            MainPage.NavigationService.RemoveBackEntry();

            // content안의 값을 모두 지우면 창 숨김
            // content가 null 일 때 MainWindow는 hide
            if (MainPage.Content == null)
            {
                // Clearing the settings selection on the main page lets the same settings entry
                // open this window again.
                Owner = null;
                Hide();
                if (queueMainPage != null) queueMainPage.setting.SelectedIndex = -1;
            }

            // Each settings page sets its own minimum size. The main page is disabled behind the
            // setting pages and enabled behind the waiting list. The server page is sized by
            // ChangeServerPage instead.
            if (MainPage.Content == queueSetPage)
            {
                SetWindowSize(632, 552, false);
            }
            else if (MainPage.Content == generalSettingPage)
            {
                SetWindowSize(415, 502, false);
            }
            else if (MainPage.Content == printSettingPage)
            {
                SetWindowSize(450, 608, false);
            }
            else if (MainPage.Content == waitingListPage)
            {
                SetWindowSize(552, 582, true);
            }
        }

        #endregion
        /// <summary>
        /// Ctrl+P opens the log viewer tools, but only while this window has keyboard focus, unlike
        /// the global hotkey.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //log viewer
            if (e.Key == Key.P && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                logViewerWindow.ViewTools();
            }
        }
        /// <summary>
        /// The close event is always cancelled, so closing the window only hides it.
        /// Exit_Click(null, null) resolves to the RoutedEventArgs overload and runs the same page
        /// logic as the close button.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // SettingForm EXIT BTN 클릭이랑 동일한 처리
            Exit_Click(null, null);

            e.Cancel = true;
            Owner = null;
            Hide();

            // RestoreBounds gives the normal-state position even when the window is minimized or
            // maximized. The constructor reads these values back on the next start.
            SELSALIO.SuperSignQueuing.Properties.Settings.Default.settings_y = this.RestoreBounds.Top;
            SELSALIO.SuperSignQueuing.Properties.Settings.Default.settings_x = this.RestoreBounds.Left;
            SELSALIO.SuperSignQueuing.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The first process to take the named mutex builds its UI. A later process tries to
        /// surface the running one and then shuts itself down without ever calling
        /// InitializeComponent.
        /// </summary>
        private void Duplicate_execution(string mutexName)
        {
            //지정된 상호배제체가 있는지 확인하여, 없을 경우 false를 반환.
            //이름있는 상호배제체가 존재하지 않으면 commonText.ApplicationName의 이름으로 initationOwnermutext 생성
            //상호적으로 배제되는 그룹의 개념. 하나의 Application에서 Task별로 그룹화
            //중복 방지 상호배제체가 사용하고자 하는 Task개수만큼 생성되어 있음
            //(하나의 Application에서 A, B Task의 그룹을 다른 사람이 쓰고 있는 경우 A, B Task에 대한 사용 X. C Task의 그룹은 사용가능

            try
            {
                // initiallyOwned is false, so creating the mutex does not take ownership; WaitOne
                // below does.
                mutex = new System.Threading.Mutex(false, mutexName);
            }
            catch (Exception)
            {
                System.Windows.Application.Current.Shutdown();
            }


            // A timeout of 0 tests the mutex without waiting. It succeeds only when no other
            // process holds it, which is what makes this instance the first one.
            if (mutex.WaitOne(0, false))
            {
                // 상호 배제체를 사용하지 않은 상태는 정상적인 로직 실행 flow로 진행
                this.InitializeComponent();
            }
            else
            {
                // Looks up the running instance's window by class name and passes its handle to
                // ShowWindow.
                IntPtr winHandle = FindWindow("SELSALIO SuperSign Q-Manager", "");
                ShowWindow(winHandle, 1);
                foreach (Process process in Process.GetProcesses())
                {
                    // For the first process found with this name, a key-down for two key codes is
                    // synthesized, held for one second, then released with flag 2. The loop stops
                    // after that process.
                    if (process.ProcessName == "SELSALIO SuperSign Q-Manager")
                    {
                        keybd_event(0xA2, 0, 0, UIntPtr.Zero);
                        keybd_event(0x6F, 0, 0, UIntPtr.Zero);
                        Thread.Sleep(1000);
                        keybd_event(0xA2, 0, 2, UIntPtr.Zero);
                        keybd_event(0x6F, 0, 2, UIntPtr.Zero);
                        break;
                    }
                }
                // The duplicate instance always asks to shut down, whether or not another window
                // was found.
                System.Windows.Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Win32 imports used by Duplicate_execution to reach the window of an instance that is
        /// already running.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string className, string windowText);

        [DllImport("User32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetForegroundWindow(IntPtr handle);

        [DllImport("User32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int ShowWindow(IntPtr hwnd, int cCmdShow);

        [DllImport("User32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern void BringWindowToTop(IntPtr hwnd);

        [DllImport("User32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        //타이틀에 대한 버튼 이벤트 헨들러.
        private void Mini_Click(object sender, RoutedEventArgs e)
        {
            // Moves keyboard focus to the title before minimizing, so no input control keeps focus
            // while the window is minimized.
            Keyboard.Focus(title);
            // 창 최소화
            this.WindowState = WindowState.Minimized;
        }
    }
}
