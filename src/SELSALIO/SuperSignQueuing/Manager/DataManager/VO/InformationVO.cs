namespace SELSALIO.SuperSignQueuing.Manager.DataManager.VO
{
    /// <summary>
    /// One key and value of the local information table.
    /// </summary>
    public class InformationVO
    {
        public string infoKey;
        public string infoValue;
    }
}
