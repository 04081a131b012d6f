namespace SuperSignQueuing.Common.WebSocketArgs
{
    /// <summary>
    /// Commands of the queue server's replies that QueueMainPage.SelectQueueItem tells apart.
    /// </summary>
    public static class CmdType
    {
        public const string getQueueStatus = "getQueueStatus";
        public const string consumeQueue = "consumeQueue";
        public const string resetQueue = "resetQueue";
    }
}
