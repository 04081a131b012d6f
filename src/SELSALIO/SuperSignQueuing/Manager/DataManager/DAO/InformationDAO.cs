using SELSALIO.SuperSignQueuing.Manager.DataManager.VO;
using System.Collections.Generic;

namespace SELSALIO.SuperSignQueuing.Manager.DataManager.DAO
{
    /// <summary>
    /// Data access for the local information table of settings, one value a key.
    /// </summary>
    class InformationDAO
    {
        /// <summary>
        /// Every stored key with its value; a NULL value comes back as null.
        /// </summary>
        public static Dictionary<string, string> GetInformation()
        {
            Dictionary<string, string> information = new Dictionary<string, string>();
            List<Dictionary<string, object>> rows = SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite.Query.SelectQuery("SELECT infoKey, infoValue FROM information");
            foreach (Dictionary<string, object> row in rows)
            {
                information[(string)row["infoKey"]] = row["infoValue"]?.ToString();
            }
            return information;
        }

        public static void Update(InformationVO vo)
        {
            SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite.Query.ExecuteQuery(
                "UPDATE information SET infoValue=@value WHERE infoKey=@key",
                new Dictionary<string, object> { { "@value", vo.infoValue }, { "@key", vo.infoKey } });
        }
    }
}
