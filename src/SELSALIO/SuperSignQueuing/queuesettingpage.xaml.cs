using SELSALIO.SuperSignQueuing.Common;
using SELSALIO.SuperSignQueuing.Manager.DataManager.DAO;
using SELSALIO.SuperSignQueuing.Manager.DataManager.VO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SELSALIO.SuperSignQueuing
{
    /// <summary>
    /// Interaction logic for QueueSettingPage.xaml: registers queues by code and starts one.
    /// </summary>
    public partial class QueueSettingPage : Page
    {
        /// <summary>
        /// Raised with AddQueue, DeleteQueue, ResetQueue and QueueStart (each with the queue code)
        /// and with MainQueue.
        /// </summary>
        public event System.EventHandler AddQueueEvent;

        /// <summary>
        /// True once a start was asked from this page; MainWindow's close button then only hides
        /// the window.
        /// </summary>
        public bool isStarting = false;

        /// <summary>
        /// True while no queue runs: the start button starts the chosen queue. False when the page
        /// was opened from the running queue's menu: the button goes back to the queue window.
        /// </summary>
        private bool isStartMode = true;

        public QueueSettingPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            AddQueueList();
        }

        /// <summary>
        /// Lists the queues stored for the current server as name (code); an unauthorized one is
        /// marked and can't be chosen. The stored default queue starts selected.
        /// </summary>
        public void AddQueueList()
        {
            Dictionary<string, string> information = InformationDAO.GetInformation();
            List<QueueVO> queues = QueueDAO.GetQueueList(information["serverUUID"]);
            queueList.Items.Clear();
            foreach (QueueVO queue in queues)
            {
                ListBoxItem item = new ListBoxItem
                {
                    DataContext = queue.queueCode,
                    Content = queue.queueName + "(" + queue.inputCode + ")"
                };
                if (queue.unauthorized == 1)
                {
                    item.IsEnabled = false;
                    item.Content += "(" + (string)FindResource("QUEUE_SETTING_UNAUTHORIZED") + ")";
                }
                queueList.Items.Add(item);
                if (item.IsEnabled && queue.queueCode == information["defaultQcode"]) queueList.SelectedItem = item;
            }
        }

        public void GUIChange(bool GUI)
        {
            isStartMode = GUI;
            isStarting = false;
            start.Content = GUI ? "Start" : "OK";
        }

        private string SelectedCode()
        {
            ListBoxItem item = (ListBoxItem)queueList.SelectedItem;
            return item?.DataContext.ToString();
        }

        public void Start_Click(object sender, RoutedEventArgs e)
        {
            if (isStartMode)
            {
                string code = SelectedCode();
                if (code == null) return;
                // The started queue is what auto-start opens next time.
                InformationDAO.Update(new InformationVO { infoKey = "defaultQcode", infoValue = code });
                isStarting = true;
                AddQueueEvent?.Invoke(this, new GUIEventArgs(GUIEventType.QueueStart, code));
            }
            else
            {
                AddQueueEvent?.Invoke(this, new GUIEventArgs(GUIEventType.MainQueue, GUIPageType.QSettingPage));
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            AddQueueEvent?.Invoke(this, new GUIEventArgs(GUIEventType.AddQueue, QCodeText.Text));
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            string code = SelectedCode();
            if (code != null) AddQueueEvent?.Invoke(this, new GUIEventArgs(GUIEventType.DeleteQueue, code));
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            string code = SelectedCode();
            if (code != null) AddQueueEvent?.Invoke(this, new GUIEventArgs(GUIEventType.ResetQueue, code));
        }
    }
}
