using Newtonsoft.Json.Linq;
using SELSALIO.SuperSignQueuing.Common;
using SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite;
using System;
using System.Collections.Generic;
using System.IO;

namespace SELSALIO.SuperSignQueuing.Manager.DataManager
{
    /// <summary>
    /// Prepares the local store and builds the requests sent to the queue server.
    /// </summary>
    public static class DataHandler
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(DataHandler));

        /// <summary>
        /// Information rows and the values they start with; version stays NULL so that its
        /// readers fall back to their own version text.
        /// </summary>
        private static readonly Dictionary<string, string> defaultInformation = new Dictionary<string, string>
        {
            { "URL", "" }, { "auto", "0" }, { "defaultQcode", "" }, { "serverUUID", "" },
            { "caller", "" }, { "language", "" }, { "itemCnt", "0" }, { "sound", "0" },
            { "printEnable", "0" }, { "printerName", "" }, { "queueType", "A" },
            { "printHeader", "" }, { "printFooter", "" }, { "remotePrinter", "0" }, { "version", null }
        };

        public static void InitClientStore()
        {
            Directory.CreateDirectory(Directories.GetDBPath());
        }

        /// <summary>
        /// Creates the tables and information rows that are missing; rows already there keep
        /// their values. False when the store can't be opened or made.
        /// </summary>
        public static bool InitDB()
        {
            try
            {
                Query.ExecuteQuery(@"CREATE TABLE IF NOT EXISTS queue (
                    queueCode TEXT, inputCode TEXT,
                    queueID INTEGER, queueName TEXT, permition TEXT,
                    queueType INTEGER, queueDataType INTEGER, isGrouping INTEGER, unauthorized INTEGER, serverUUID TEXT)");
                Query.ExecuteQuery("CREATE TABLE IF NOT EXISTS information (infoKey TEXT PRIMARY KEY, infoValue TEXT)");
                foreach (KeyValuePair<string, string> info in defaultInformation)
                {
                    Query.ExecuteQuery("INSERT OR IGNORE INTO information (infoKey, infoValue) VALUES (@key, @value)",
                        new Dictionary<string, object> { { "@key", info.Key }, { "@value", info.Value } });
                }
                return true;
            }
            catch (Exception e)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, "InitDB :" + e);
                return false;
            }
        }

        public static JObject GetWebSocketBody(JArray data, JObject option, string command, string callback)
        {
            return new JObject
            {
                { "type", "request" },
                { "command", command },
                { "data", data },
                { "option", option },
                { "callback", callback }
            };
        }
    }
}
