/*
 * Holds one queue entry's id, data and Ctime; a new instance starts with id -1, empty data and
 * Ctime 0.
 */
using System;

namespace SuperSignQueuing.Common.WebSocketArgs
{
    public class QueueItem
    {
        public QueueItem()
        {
            QueueItemId = -1;
            QueueItemData = "";
            Ctime = 0;
        }

        public Int32 QueueItemId { get; set; }
        public String QueueItemData { get; set; }
        public long Ctime { get; set; }
    }
}
