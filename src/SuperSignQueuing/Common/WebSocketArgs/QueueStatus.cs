/*
 * Describes one queue together with its list of QueueItem entries. The constructor gives every
 * property a non-null starting value: strings are empty, QueueItems is an empty list, QueueID and
 * QItemID are -1, counts, last ids and times are zero, and IsWaiting, QueueType and QueueDataType
 * are 1. A fresh instance can therefore be read without null checks.
 */
using System;
using System.Collections.Generic;

namespace SuperSignQueuing.Common.WebSocketArgs
{
    public class QueueStatus
    {
        public QueueStatus()
        {
            QueueCode = "";
            QueueID = -1;
            IsWaiting = 1;
            WaitingCount = 0;
            LastWaitData = "";
            LastWaitId = 0;
            LastDoneData = "";
            LastDoneId = 0;
            QueueType = 1;
            QueueDataType = 1;
            QItemID = -1;
            QItemData = "";
            Ctime = 0;
            Mtime = 0;
            QueueItems = new List<QueueItem>();

        }

        public String QueueCode { get; set; }
        public Int32 QueueID { get; set; }
        public Int32 IsWaiting { get; set; }
        public Int32 WaitingCount { get; set; }
        public String LastWaitData { get; set; }
        public Int32 LastWaitId { get; set; }
        public String LastDoneData { get; set; }
        public Int32 LastDoneId { get; set; }
        public Int32 QueueType { get; set; }
        public Int32 QueueDataType { get; set; }
        public Int32 QItemID { get; set; }
        public String QItemData { get; set; }
        public long Ctime { get; set; }
        public long Mtime { get; set; }
        public List<QueueItem> QueueItems { get; set; }

    }
}
