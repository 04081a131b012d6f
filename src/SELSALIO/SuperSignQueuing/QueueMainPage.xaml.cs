/*
 * Runs the queue operator window. It restores the saved window bounds, fills a combo box with the
 * stored queues, and turns each click into a GUIEventArgs raised through QueueMainEvent. Responses
 * come back through SelectQueueItem, which stores the status and item lists and then redraws the
 * summary numbers (DrawPanel) and the item buttons (DrawItem) on the UI thread. The fields
 * isSelectCall, selectedCode, isRecieveResponse and isUnblocking are shared. A command click
 * clears isUnblocking and arms a one-shot timer, and PermissionSetting re-enables the buttons only
 * once that timer has fired.
 */
using log4net.Config;
using SELSALIO.SuperSignQueuing.Common;
using SELSALIO.SuperSignQueuing.Manager.DataManager.DAO;
using SELSALIO.SuperSignQueuing.Manager.DataManager.VO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Forms = System.Windows.Forms;
using WebSocketArgs = SuperSignQueuing.Common.WebSocketArgs;


namespace SELSALIO.SuperSignQueuing
{
    /// <summary>
    /// Interaction logic for QueueMainPage.xaml
    /// </summary>
    public partial class QueueMainPage : Window
    {
        /// <summary>
        /// Logger named after the declaring class; errors from the constructor are routed to it
        /// through LogViewManager.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// User commands leave the window only through this event, so the owner must subscribe
        /// before any button can be clicked; the handlers raise it without a null check.
        /// </summary>
        public event EventHandler QueueMainEvent;

        /// <summary>
        /// Last status received; DrawPanel, DrawItem, PermissionSetting and the button handlers
        /// read its counts and QueueType from here.
        /// </summary>
        WebSocketArgs.QueueStatus queueInfo = new WebSocketArgs.QueueStatus();
        /// <summary>
        /// Waiting and done lists, filled by SelectQueueItem according to the IsWaiting flag of
        /// each response.
        /// </summary>
        public List<WebSocketArgs.QueueItem> qWaitItems = new List<WebSocketArgs.QueueItem>();
        public List<WebSocketArgs.QueueItem> qDoneItems = new List<WebSocketArgs.QueueItem>();
        public string selectedCode = "";
        public int selectedId = -1;

        bool isAllLoaded = false;
        /// <summary>
        /// Current view: -1 before any queue is chosen, 1 for the waiting list, 0 for the recall
        /// (done) list.
        /// </summary>
        int isSelectCall = -1;
        /// <summary>
        /// Permission letters of the selected queue, as last loaded by PermissionSetting; DrawItem
        /// checks it for "C".
        /// </summary>
        string permission = "";
        /// <summary>
        /// One-shot timer, created on first use; IntevalBlocking is its delay in milliseconds, and
        /// isUnblocking is true whenever buttons may be re-enabled.
        /// </summary>
        System.Threading.Timer ButtonBlockingTimer = null;
        bool isUnblocking = true;
        int IntevalBlocking = 300;

        /// <summary>
        /// Set when a response arrives and cleared when a command is sent; ButtonBlocking uses it
        /// to decide whether permissions can be re-applied yet.
        /// </summary>
        public bool isRecieveResponse = false;
        /// <summary>
        /// Fallback for the title when the stored version value is null.
        /// </summary>
        private string SWVersion = "4.1.0";

        /// <summary>
        /// initialize
        /// </summary>
        public QueueMainPage()
        {
            InitializeComponent();

            try
            {
                double top = SELSALIO.SuperSignQueuing.Properties.Settings.Default.main_y;
                double left = SELSALIO.SuperSignQueuing.Properties.Settings.Default.main_x;
                double width = SELSALIO.SuperSignQueuing.Properties.Settings.Default.main_width;
                double height = SELSALIO.SuperSignQueuing.Properties.Settings.Default.main_height;

                // Infinite values (as in Rect.Empty, which RestoreBounds can hold) mean no usable
                // saved bounds, so the window keeps the placement from its XAML.
                if (!double.IsInfinity(top) && !double.IsInfinity(left) && !double.IsInfinity(width) && !double.IsInfinity(height))
                {
                    Forms.Screen[] screens = Forms.Screen.AllScreens;

                    int minX = int.MaxValue; // 모든 모니터의 최소 X 좌표
                    int minY = int.MaxValue; // 모든 모니터의 최소 Y 좌표
                    int maxX = int.MinValue; // 모든 모니터의 최대 X 좌표
                    int maxY = int.MinValue; // 모든 모니터의 최대 Y 좌표

                    // Builds one bounding box around all monitors. For example, screens at
                    // (0,0,1920x1080) and (1920,0,1280x1024) give minX 0, maxX 3200, minY 0 and
                    // maxY 1080.
                    foreach (Forms.Screen screen in screens)
                    {
                        System.Drawing.Rectangle bounds = screen.Bounds;
                        int screenX = bounds.X;
                        int screenY = bounds.Y;
                        int screenWidth = bounds.Width;
                        int screenHeight = bounds.Height;

                        if (screenX < minX) minX = screenX;
                        if (screenX + screenWidth > maxX) maxX = screenX + screenWidth;
                        if (screenY < minY) minY = screenY;
                        if (screenY + screenHeight > maxY) maxY = screenY + screenHeight;
                    }

                    // Only the saved top-left corner is tested. With the box above, a saved left
                    // of 3300 fails the test and the saved size is ignored as well.
                    if (left >= minX && left <= maxX && top >= minY && top <= maxY)
                    {
                        this.Top = top;
                        this.Left = left;
                        this.Width = width;
                        this.Height = height;
                    }
                }

                // A missing key throws here and is caught below. The window then keeps its default
                // title, although any restored bounds stay applied.
                Dictionary<String, String> infos = InformationDAO.GetInformation();
                String version = infos["version"] == null ? SWVersion : infos["version"].ToString();
                mainwindow.Title = "SELSALIO SuperSign Q-Manager(SW ver." + version + ")";
            }
            catch (Exception e)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, "QueueMainPage :" + e);
            }
        }

        /// <summary>
        /// Get current Queue status
        /// </summary>
        /// <param name="queueinfo">current Queqe</param>
        /// <param name="cmd">selected queue</param>
        public void SelectQueueItem(WebSocketArgs.QueueStatus queueinfo, string cmd)
        {
            // Marks that a response has arrived, so the timer callback may re-apply permissions
            // when it fires.
            isRecieveResponse = true;
            queueInfo = queueinfo;
            // Each status carries one list: IsWaiting 1 replaces the waiting list, and any other
            // value replaces the done list.
            if (queueInfo.IsWaiting == 1)
            {
                qWaitItems = queueInfo.QueueItems;
            }
            else
            {
                qDoneItems = queueInfo.QueueItems;
            }

            // Only a getQueueStatus response changes the selected queue and the current view;
            // other commands keep the selection made earlier.
            if (cmd == WebSocketArgs.CmdType.getQueueStatus)
            {
                selectedCode = queueinfo.QueueCode;
                selectedId = queueinfo.QueueID;
                isSelectCall = queueinfo.IsWaiting;
            }
            // A response that matches the current view redraws both the items and the numbers.
            // Otherwise the item buttons of the current view are left as they are. For example,
            // while the recall view (0) is shown, a consume response with IsWaiting 1 refreshes
            // qWaitItems, the numbers and the permissions, but not the done-list buttons.
            if (isSelectCall == queueInfo.IsWaiting)
            {
                DrawItem();
                DrawPanel();
            }
            else
            {
                if (cmd == WebSocketArgs.CmdType.resetQueue)
                {
                    // On a reset, the done list is pointed at the list just received before both
                    // views are redrawn.
                    qDoneItems = qWaitItems;
                    DrawItem();
                    DrawPanel();
                }
                else if (cmd == WebSocketArgs.CmdType.consumeQueue && isSelectCall == 0)
                {
                    PermissionSetting(selectedCode);
                    DrawPanel();
                }
                else
                {
                    PermissionSetting(selectedCode);
                    DrawPanel();
                }
            }
        }

        /// <summary>
        /// Draw Panel
        /// </summary>
        public void DrawPanel()
        {
            // Invoke runs the update on the window's UI thread and waits for it, so callers on
            // other threads can use this method.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                string wNum = queueInfo.WaitingCount.ToString();
                string dNum = queueInfo.LastDoneData.ToString();
                string lNum = queueInfo.LastWaitData.ToString();
                if (this.FlowDirection == FlowDirection.LeftToRight)
                {
                    dNum = dNum.Replace("]", "\u200E]").Replace(")", "\u200E)").Replace("}", "\u200E}").Replace(">", "\u200E>");
                    dNum = dNum.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
                    lNum = lNum.Replace("]", "\u200E]").Replace(")", "\u200E)").Replace("}", "\u200E}").Replace(">", "\u200E>");
                    lNum = lNum.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
                }
                else
                {
                    dNum = dNum.Replace("]", "]\u200E").Replace(")", ")\u200E").Replace("}", "}\u200E").Replace(">", ">\u200E");
                    dNum = dNum.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
                    lNum = lNum.Replace("]", "]\u200E").Replace(")", ")\u200E").Replace("}", "}\u200E").Replace(">", ">\u200E");
                    lNum = lNum.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
                }
              

                // The new values are compared with the texts already shown, which carry the same
                // marks, so a border flashes only when its value really changed. The waiting count
                // is a plain number and is never marked.
                if (waitNum.Text.ToString() != wNum)
                {
                    Animation(0);
                }
                if (doneNum.Text.ToString() != dNum)
                {
                    Animation(1);
                }
                if (lastNum.Text.ToString() != lNum)
                {
                    Animation(2);
                }
                waitNum.Text = doneNum.Text = lastNum.Text = "";
                waitNum.Text = wNum;
                doneNum.Text = dNum;
                lastNum.Text = lNum;

                waitNum.ToolTip = wNum;
                doneNum.ToolTip = dNum;
                lastNum.ToolTip = lNum;
            }));
        }

        /// <summary>
        /// Draw items in question list queue was selected
        /// </summary>
        public void DrawItem()
        {
            // Rebuilds the item buttons on the UI thread from the list that matches the current
            // view.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                Dictionary<string, string> info = InformationDAO.GetInformation();

                // Permissions are refreshed first so that the check on the permission field below
                // uses the selected queue's letters. This holds unless blocking is still active,
                // in which case the previous letters stay.
                PermissionSetting(selectedCode);

                if (qItemGrid != null)
                {
                    qItemGrid.Children.Clear();
                    List<WebSocketArgs.QueueItem> items = new List<WebSocketArgs.QueueItem>();
                    // The view decides both the list and the label. The label's DataContext
                    // records the choice: "0" means no label, "1" the waiting label, "2" the
                    // recall label.
                    if (isSelectCall == 1)
                    {
                        items = qWaitItems;
                        if (queueInfo.QueueType == 1)
                        {
                            queueType.Text = "";
                            queueType.DataContext = "0";
                        }
                        else if (queueInfo.QueueType == 2)
                        {
                            queueType.Text = FindLanguage("MAIN_WAITING_QUEUE", "");
                            queueType.DataContext = "1";
                        }
                    }
                    else if (isSelectCall == 0)
                    {
                        items = qDoneItems;
                        queueType.Text = FindLanguage("MAIN_RECALL_QUEUE", "");
                        queueType.DataContext = "2";
                    }


                    // Buttons are drawn only for a type 2 queue in the waiting view or for any
                    // queue in the recall view. A type 1 waiting view stays empty, because Next
                    // consumes without choosing an item.
                    if (queueInfo.QueueType == 2 || isSelectCall == 0)
                    {
                        int count = items.Count;
                        if (isSelectCall == 0)
                        {
                            // The recall view is capped at itemCnt*20+20 buttons. For example,
                            // itemCnt 0 gives 20 and itemCnt 4 gives 100. itemCnt 5 gives 120,
                            // which exceeds 100, so every item is shown.
                            count = int.Parse(info["itemCnt"].ToString()) * 20 + 20;
                            if (count > 100) count = items.Count;
                        }
                        for (int i = 0; i < count && i < items.Count; i++)
                        {
                            // Button width is the measured text width at 18 points, plus 3% and 15
                            // px of padding, capped at 590 below. For example, text 100 px wide
                            // gives a button 118 px wide.
                            double itemSize = MeasureString(items[i].QueueItemData, 18).Width * 1.03 + 15;
                            string item = items[i].QueueItemData;
                            if (this.FlowDirection == FlowDirection.LeftToRight)
                            {
                                item = item.Replace("]", "\u200E]").Replace(")", "\u200E)").Replace("}", "\u200E}").Replace(">", "\u200E>");
                                item = item.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
                            }
                            else
                            {
                                item = item.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
                                item = item.Replace("]", "]\u200E").Replace(")", ")\u200E").Replace("}", "}\u200E").Replace(">", ">\u200E");
                            }
                            // The button's DataContext holds the item id, which Btn_Click parses
                            // back into an int for the command.
                            Button b = new Button
                            {
                                Margin = new Thickness(2, 2, 2, 2),
                                Content = item,
                                DataContext = items[i].QueueItemId,
                                Height = 40,
                                FontSize = 18,
                                Width = itemSize > 590 ? 590 : itemSize,
                                FlowDirection = this.FlowDirection
                            };
                            // Waiting-view buttons get a click handler only when the permission
                            // contains "C". Recall-view buttons always get one.
                            if (isSelectCall != 1 || permission.Contains("C")) b.Click += new RoutedEventHandler(Btn_Click);
                            qItemGrid.Children.Add(b);
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Measures text with the window's own font, culture and flow direction, so the measured
        /// width matches how the button will render it.
        /// </summary>
        private System.Windows.Size MeasureString(string candidate, double size)
        {
            var formattedText = new FormattedText(
                candidate,
                CultureInfo.CurrentCulture,
                this.FlowDirection,
                new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch),
                size,
                System.Windows.Media.Brushes.Black,
                new NumberSubstitution());
            return new System.Windows.Size(formattedText.Width, formattedText.Height);
        }

        /// <summary>
        /// Q-item clicked
        /// </summary>
        /// <param name="sender">target Q-item</param>
        /// <param name="e">event</param>
        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            // The whole grid stays disabled until PermissionSetting runs after the blocking delay.
            qItemGrid.IsEnabled = false;
            // Cleared before the command goes out, so a response that arrives first keeps it set.
            isRecieveResponse = false;

            // In the waiting view a click consumes that specific item; in the recall view it
            // recalls it.
            if (isSelectCall == 1)
            {
                QueueMainEvent(this, new GUIEventArgs(GUIEventType.Consume, selectedCode, int.Parse(btn.DataContext.ToString())));
            }
            else
            {
                QueueMainEvent(this, new GUIEventArgs(GUIEventType.Recall, selectedCode, int.Parse(btn.DataContext.ToString())));
            }

            // A single timer is reused for every command. Change(delay, -1) makes it fire once,
            // and a second click within the delay restarts the countdown.
            if (ButtonBlockingTimer == null) ButtonBlockingTimer = new System.Threading.Timer(ButtonBlocking);
            ButtonBlockingTimer.Change(IntevalBlocking, -1);
            isUnblocking = false;
        }

        /// <summary>
        /// New queue button clicked
        /// </summary>
        /// <param name="sender">new queue button</param>
        /// <param name="e">event</param>
        private void NewBtn_Click(object sender, RoutedEventArgs e)
        {

            Keyboard.Focus(queueTitle);
            // Issuing a number switches to the waiting view. The New button stays disabled until
            // PermissionSetting re-enables it according to "P".
            isSelectCall = 1;
            newBtn.IsEnabled = false;
            isRecieveResponse = false;
            QueueMainEvent(this, new GUIEventArgs(GUIEventType.Produce, selectedCode));
            if (queueInfo.QueueType == 1)
            {
                queueType.Text = "";
                queueType.DataContext = "0";
            }
            else if (queueInfo.QueueType == 2)
            {
                queueType.Text = FindLanguage("MAIN_WAITING_QUEUE", "");
                queueType.DataContext = "1";
            }
            if (ButtonBlockingTimer == null) ButtonBlockingTimer = new System.Threading.Timer(ButtonBlocking);
            ButtonBlockingTimer.Change(IntevalBlocking, -1);
            isUnblocking = false;
        }

        /// <summary>
        /// next queue button clicked
        /// </summary>
        /// <param name="sender">next queue button</param>
        /// <param name="e">event</param>
        private void BumpBtn_Click(object sender, RoutedEventArgs e)
        {

            Keyboard.Focus(queueTitle);
            isSelectCall = 1;
            // A type 1 queue sends Consume without an item id, which takes the next number. A type
            // 2 queue sends nothing and only redraws the waiting list so the operator can click an
            // item, so no blocking timer is armed.
            if (queueInfo.QueueType == 1)
            {
                isRecieveResponse = false;
                QueueMainEvent(this, new GUIEventArgs(GUIEventType.Consume, selectedCode));
                bumpBtn.IsEnabled = false;

                if (ButtonBlockingTimer == null) ButtonBlockingTimer = new System.Threading.Timer(ButtonBlocking);
                ButtonBlockingTimer.Change(IntevalBlocking, -1);
                isUnblocking = false;
            }
            else if (queueInfo.QueueType == 2)
            {
                DrawItem();
            }
        }

        /// <summary>
        /// recall button clicked
        /// </summary>
        /// <param name="sender">recall button</param>
        /// <param name="e">event</param>
        public void RecallBtn_Click(object sender, RoutedEventArgs e)
        {

            Keyboard.Focus(queueTitle);
            // Switches to the done-list view and requests the completed list. The recall button
            // and the item grid stay disabled until PermissionSetting re-enables them.
            isSelectCall = 0;
            isRecieveResponse = false;
            QueueMainEvent(this, new GUIEventArgs(GUIEventType.CompleteList, selectedCode));
            recallBtn.IsEnabled = false;
            qItemGrid.IsEnabled = false;

            if (ButtonBlockingTimer == null) ButtonBlockingTimer = new System.Threading.Timer(ButtonBlocking);
            ButtonBlockingTimer.Change(IntevalBlocking, -1);
            isUnblocking = false;
        }

        /// <summary>
        /// Load every pages
        /// </summary>
        /// <param name="sender">every window</param>
        /// <param name="e">event</param>
        public void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // While isAllLoaded is false, the SelectionChanged events fired by clearing and
            // reselecting the list raise no QueueStart, so reloading the page never restarts a
            // queue.
            isAllLoaded = false;
            Dictionary<String, String> info = InformationDAO.GetInformation();
            if (info["sound"] == "1") soundChk.IsChecked = true;
            else soundChk.IsChecked = false;
            List<QueueVO> queues = QueueDAO.GetQueueList(info["serverUUID"]);
            queueList?.Items.Clear();
            for (int i = 0; i < queues.Count; i++)
            {
                String unauthorized = "";
                ComboBoxItem item = new ComboBoxItem();
                // Queues without authorization are still listed, but they are disabled and carry a
                // translated suffix.
                if (queues[i].unauthorized == 1)
                {
                    item.IsEnabled = false;
                    unauthorized = "(" + FindLanguage("QUEUE_SETTING_UNAUTHORIZED")+ ")";
                }
                else item.IsEnabled = true;
                item.DataContext = queues[i].queueCode;
                string text = "";
                // In RTL the parts are placed in reverse order, so the name still reads first once
                // the line is laid out right to left.
                if (this.FlowDirection == FlowDirection.LeftToRight)
                {
                    text = queues[i].queueName + "(" + queues[i].inputCode + ")" + unauthorized;
                    text = text.Replace("]", "\u200E]").Replace(")", "\u200E)").Replace("}", "\u200E}").Replace(">", "\u200E>");
                    text = text.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
                }
                else
                {
                    text = unauthorized + "(" + queues[i].inputCode + ")" + queues[i].queueName;
                    text = text.Replace("]", "]\u200E").Replace(")", ")\u200E").Replace("}", "}\u200E").Replace(">", ">\u200E");
                    text = text.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
                }
                item.Content = text;
                queueList?.Items?.Add(item);

            }

            // Reselects the previously chosen queue. If its code is no longer listed, idx stays 0
            // and the first entry is selected.
            if (selectedCode != "")
            {
                ItemCollection items = queueList?.Items;
                int idx = 0;
                for (int i = 0; i < items.Count; i++)
                {
                    ComboBoxItem item = (ComboBoxItem)(items[i]);
                    if (item.DataContext.ToString() == selectedCode) idx = i;

                }
                if (queueList.SelectedIndex != idx) queueList.SelectedIndex = idx;
            }
            // Clearing the menu selection lets the same menu entry be chosen again later and still
            // raise its event.
            if (setting != null) setting.SelectedIndex = -1;

            Dictionary<String, String> infos = InformationDAO.GetInformation();
            String version = infos["version"] == null ? SWVersion : infos["version"].ToString();
            // The title is wrapped in left-to-right marks so it keeps its order in an RTL layout.
            title.Text = "\u200ELG SuperSign Q-Manager(SW ver." + version + ")\u200E";

            isAllLoaded = true;
        }

        /// <summary>
        /// Q change end changed
        /// </summary>
        /// <param name="sender">queueList</param>
        /// <param name="e">event</param>
        private void QueueList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            if (isAllLoaded)
            {
                // The view label is reset until the new queue's status arrives; QueueStart carries
                // the queue code stored in the item's DataContext.
                queueType.Text = "";
                queueType.DataContext = "0";
                ComboBoxItem selectedQueue = (ComboBoxItem)queueList?.SelectedItem;
                if (selectedQueue!=null) QueueMainEvent(this, new GUIEventArgs(GUIEventType.QueueStart, selectedQueue.DataContext.ToString()));
            }
            
        }

        /// <summary>
        /// Permission Setting
        /// </summary>
        /// <param name="Qcode">select queue code</param>
        private void PermissionSetting(string Qcode)
        {
            // While blocking is active nothing changes here. ButtonBlocking calls this method
            // again when the timer fires, provided a response has already arrived.
            if (isUnblocking)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    QueueVO queue = QueueDAO.GetQueueByCode(Qcode);
                    permission = queue.permission;
                    // The grid is enabled first, and the checks below may disable it again.
                    qItemGrid.IsEnabled = true;

                    // "C" in the permission string allows calling: the Next button and the
                    // clickable item buttons of the waiting view. "P" allows issuing new numbers.
                    // Recall is always enabled, its item buttons included.
                    if (queue.permission.Contains("C"))
                    {
                        bumpBtn.IsEnabled = true;
                        qItemGrid.IsEnabled = true;
                    }
                    else
                    {
                        bumpBtn.IsEnabled = false;
                        qItemGrid.IsEnabled = isSelectCall == 0;
                    }

                    if (queue.permission.Contains("P")) newBtn.IsEnabled = true;
                    else newBtn.IsEnabled = false;

                    recallBtn.IsEnabled = true;

                    // An empty waiting count disables Next even when the queue's permission allows
                    // calling.
                    if (queueInfo.WaitingCount == 0) bumpBtn.IsEnabled = false;
                }));
            }
        }

        private void Waitinglist_Click(object sender, RoutedEventArgs e)
        {

            Keyboard.Focus(queueTitle); 
            // The menu selection is cleared so that a later choice of the same entry still fires
            // its event.
            setting.SelectedIndex = -1;
            QueueMainEvent(this, new GUIEventArgs(GUIEventType.WaitList));
        }

        /// <summary>
        /// Clicks the setting menu
        /// </summary>
        /// <param name="sender">menu</param>
        /// <param name="e">event</param>
        private void Setting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each menu index maps to one event. Index -1, set whenever the menu is reset, raises
            // nothing, which is why those resets are harmless.
            int selectedIdx = setting.SelectedIndex;
            if (selectedIdx == 0)
            {
                QueueMainEvent(this, new GUIEventArgs(GUIEventType.General));
            }
            else if (selectedIdx == 1)
            {
                QueueMainEvent(this, new GUIEventArgs(GUIEventType.QueueSet));
            }
            else if (selectedIdx == 2)
            {
                QueueMainEvent(this, new GUIEventArgs(GUIEventType.PrinterSettings));
            }
            else if (selectedIdx == 3)
            {
                QueueMainEvent(this, new GUIEventArgs(GUIEventType.Information));
            }
            else if (selectedIdx == 4)
            {
                QueueMainEvent(this, new GUIEventArgs(GUIEventType.LoginPage));
            }
        }
        /// <summary>
        /// window drag move
        /// </summary>
        /// <param name="sender">window</param>
        /// <param name="e">event</param>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove moves the window for as long as the left button stays pressed.
            this.DragMove();
        }

        /// <summary>
        /// Hide this page when close button clicked
        /// </summary>
        /// <param name="sender">close button</param>
        /// <param name="e">event</param>
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(queueTitle);
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                // The window is only hidden, not closed, so the same instance can be shown again
                // with its state intact.
                Hide();
                QueueMainEvent(this, new GUIEventArgs(GUIEventType.MainClose));
            }));
        }

        /// <summary>
        /// topmost checkbox clicked
        /// </summary>
        /// <param name="sender">topmost checkbox</param>
        /// <param name="e">event</param>
        private void Topmost_Click(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(queueTitle);
            if (topmost.IsChecked == true) Topmost = true;
            else Topmost = false;
            QueueMainEvent(this, new GUIEventArgs(GUIEventType.SetTopmost, Topmost));
        }

        /// <summary>
        /// minimize
        /// </summary>
        /// <param name="sender">minimized button</param>
        /// <param name="e">event</param>
        private void Mini_Click(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(queueTitle);
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// window closed event
        /// </summary>
        /// <param name="sender">window</param>
        /// <param name="e">event</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled and the window is hidden. RestoreBounds keeps the normal-state
            // bounds even when the window is minimized or maximized, and the constructor reads
            // these saved values back.
            e.Cancel = true;
            Hide();

            SELSALIO.SuperSignQueuing.Properties.Settings.Default.main_y = RestoreBounds.Top;
            SELSALIO.SuperSignQueuing.Properties.Settings.Default.main_x = RestoreBounds.Left;
            SELSALIO.SuperSignQueuing.Properties.Settings.Default.main_width = RestoreBounds.Width;
            SELSALIO.SuperSignQueuing.Properties.Settings.Default.main_height = RestoreBounds.Height;
            SELSALIO.SuperSignQueuing.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// find and edit Dictionary language
        /// </summary>
        /// <param name="key">item xaml name</param>
        /// <param name="list">parameters to add</param>
        /// <returns>Translated language</returns>
        public string FindLanguage(String key, params object[] list)
        {
            // FindResource throws when the key is missing. With list empty the resource text is
            // returned as it is; otherwise it is passed through string.Format. A call such as
            // FindLanguage("MAIN_WAITING_QUEUE", "") passes one empty argument, so any {0} in the
            // text becomes empty.
            string content = (string)FindResource(key);
            if (list.Length == 0) return content;
            else return string.Format(content, list);
        }

        /// <summary>
        /// Animated when new key added 
        /// </summary>
        /// <param name="type">waiting = 0, next = 1, last = 2</param>
        private void Animation(int type)
        {
            // Flashes a border from light gray to white over 700 ms. Type 0 is waiting, 1 is
            // called, and any other value is the last border.
            ColorAnimation myColorAnimation = new ColorAnimation
            {
                From = Color.FromRgb(205, 205, 205),
                To = Colors.White,
                Duration = new Duration(TimeSpan.FromMilliseconds(700))
            };

            if (type == 0)
            {
                waitBorder.Background.BeginAnimation(SolidColorBrush.ColorProperty, myColorAnimation);
            }
            else if (type == 1)
            {
                callborder.Background.BeginAnimation(SolidColorBrush.ColorProperty, myColorAnimation);
            }
            else
            {
                lastborder.Background.BeginAnimation(SolidColorBrush.ColorProperty, myColorAnimation);
            }
        }

        /// <summary>
        /// sound checkbox clicked
        /// </summary>
        /// <param name="sender">checkbox</param>
        /// <param name="e">event</param>
        private void SoundChk_Click(object sender, RoutedEventArgs e)
        {
            string result;
            // Stores "1" or "0" under the "sound" key, which Page_Loaded reads back to set the
            // checkbox.
            if (soundChk.IsChecked == true) result = "1";
            else result = "0";

            InformationVO vo = new InformationVO()
            {
                infoKey = "sound",
                infoValue = result
            };
            InformationDAO.Update(vo);
        }

        /// <summary>
        /// prohibit blocking buttons for waiting webscoket command.
        /// </summary>
        /// <param name="source">timer state</param>
        private void ButtonBlocking(Object source)
        {
            // Runs on a thread-pool thread; PermissionSetting moves its UI work onto the
            // dispatcher. If no response has arrived yet, the buttons stay disabled until
            // SelectQueueItem calls PermissionSetting, which now passes the blocking check.
            // Change(-1, -1) stops the timer until the next command.
            isUnblocking = true;
            if (isRecieveResponse) PermissionSetting(selectedCode);
            ButtonBlockingTimer.Change(-1, -1);
        }
    }
}
