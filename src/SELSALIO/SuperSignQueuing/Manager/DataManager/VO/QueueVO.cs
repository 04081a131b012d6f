namespace SELSALIO.SuperSignQueuing.Manager.DataManager.VO
{
    /// <summary>
    /// One row of the local queue table. Strings start null and numbers start -1, which
    /// QueueDAO.Update reads as "leave this column unchanged".
    /// </summary>
    public class QueueVO
    {
        public string queueCode = null;
        public string inputCode = null;
        public int queueID = -1;
        public string queueName = null;
        public string permission = null;
        public int queueType = -1;
        public int queueDataType = -1;
        public int isGrouping = -1;
        public int unauthorized = -1;
        public string serverUUID = null;
    }
}
