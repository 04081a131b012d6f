using SELSALIO.SuperSignQueuing.Common;
using SuperSignQueuing.Common.WebSocketArgs;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SELSALIO.SuperSignQueuing
{
    /// <summary>
    /// Interaction logic for WaitingListPage.xaml: the waiting tickets of the running queue.
    /// </summary>
    public partial class WaitingListPage : Page
    {
        public event EventHandler WaitQueueEvent;

        public WaitingListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the tickets in place of the earlier list, each with the local date and time of
        /// its ctime (milliseconds since 1970).
        /// </summary>
        public void WaitQueueLoad(List<QueueItem> items)
        {
            waitingList.Items.Clear();
            foreach (QueueItem item in items)
            {
                DateTime time = DateTimeOffset.FromUnixTimeMilliseconds(item.Ctime).LocalDateTime;
                waitingList.Items.Add(new { Data = item.QueueItemData, Date = time.ToShortDateString(), Time = time.ToLongTimeString() });
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            WaitQueueEvent?.Invoke(this, new GUIEventArgs(GUIEventType.MainQueue, GUIPageType.WaitingList));
        }
    }
}
