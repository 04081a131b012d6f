/*
 * Maps rows of the SQLite queue table to QueueVO objects and back. Every statement is built as
 * text, with string values passed through EscapeSql, and is handed to Query.SelectQuery or
 * Query.ExecuteQuery. The three read methods catch any exception, print it to the console and
 * return whatever they built before it; the write methods have no catch of their own. The
 * permission property is stored in a column spelled permition. Rows are selected by queueCode or
 * queueID together with serverUUID, and both update methods treat a null string or a -1 integer as
 * a field to leave unchanged.
 */
using SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite;
using SELSALIO.SuperSignQueuing.Manager.DataManager.VO;
using System;
using System.Collections.Generic;

namespace SELSALIO.SuperSignQueuing.Manager.DataManager.DAO
{
    class QueueDAO
    {        
        /// <summary>
        /// Doubling each single quote keeps a value inside its quoted SQL literal, so it's becomes
        /// it''s. Null stays null, and String.Format renders a null argument as empty, so a null
        /// value is written as ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public static List<QueueVO> GetQueueList(string uuid)
        {
            List<QueueVO> list = new List<QueueVO>();
            try
            {               

                string SelectQuery = String.Format("SELECT * FROM queue WHERE serverUUID='{0}'", EscapeSql(uuid));
                List<Dictionary<string, object>> QueryResult = SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite.Query.SelectQuery(SelectQuery);

                // Each row becomes one QueueVO. The casts need the integer columns to come back as
                // boxed int and the text columns as string; a boxed long, for example, fails the
                // (int) cast, and the catch then returns only the rows read before it.
                for (int i = 0; i < QueryResult.Count; i++)
                {
                    Dictionary<string, object> DB = QueryResult[i];

                    QueueVO vo = new QueueVO
                    {
                        queueCode = (string)DB["queueCode"],
                        inputCode = (string)DB["inputCode"],
                        queueID = (int)DB["queueID"],
                        queueName = (string)DB["queueName"],
                        permission = (string)DB["permition"],
                        queueType = (int)DB["queueType"],
                        queueDataType = (int)DB["queueDataType"],
                        isGrouping = (int)DB["isGrouping"],
                        unauthorized = (int)DB["unauthorized"],
                        serverUUID = (string)DB["serverUUID"]
                    };

                    list.Add(vo);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("{0} Error :: {1}", "GetQueueList", e);
            }
            return list;
        }

        public static QueueVO GetQueueByCode(string queueCode)
        {
            // A new QueueVO is returned even when no row matches, so callers never get null. If
            // several rows share the code, each pass overwrites the same object and the last row's
            // values win.
            QueueVO vo = new QueueVO();
            try
            {
                string SelectQuery = "SELECT * FROM queue WHERE queueCode ='" + EscapeSql(queueCode) + "'";

                List<Dictionary<string, object>> QueryResult = SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite.Query.SelectQuery(SelectQuery);

                for (int i = 0; i < QueryResult.Count; i++)
                {
                    Dictionary<string, object> DB = QueryResult[i];
                    vo.queueCode = (string)DB["queueCode"];
                    vo.inputCode = (string)DB["inputCode"];
                    vo.queueID = (int)DB["queueID"];
                    vo.queueName = (string)DB["queueName"];
                    vo.permission = (string)DB["permition"];
                    vo.queueType = (int)DB["queueType"];
                    vo.queueDataType = (int)DB["queueDataType"];
                    vo.isGrouping = (int)DB["isGrouping"];
                    vo.unauthorized = (int)DB["unauthorized"];
                    vo.serverUUID = (string)DB["serverUUID"];
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("{0} Error :: {1}", "GetQueueByCode", e);
            }
            return vo;
        }

        public static List<QueueVO> GetQueueListById(int id)
        {
            List<QueueVO> list = new List<QueueVO>();
            try
            {

                // The id goes straight into the SQL as an integer, so it needs no quoting. This
                // query has no serverUUID filter and returns matching rows of every server.
                string SelectQuery = String.Format("SELECT * FROM queue WHERE queueID={0}", id);
                List<Dictionary<string, object>> QueryResult = SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite.Query.SelectQuery(SelectQuery);

                for (int i = 0; i < QueryResult.Count; i++)
                {
                    Dictionary<string, object> DB = QueryResult[i];

                    QueueVO vo = new QueueVO
                    {
                        queueCode = (string)DB["queueCode"],
                        inputCode = (string)DB["inputCode"],
                        queueID = (int)DB["queueID"],
                        queueName = (string)DB["queueName"],
                        permission = (string)DB["permition"],
                        queueType = (int)DB["queueType"],
                        queueDataType = (int)DB["queueDataType"],
                        isGrouping = (int)DB["isGrouping"],
                        unauthorized = (int)DB["unauthorized"],
                        serverUUID = (string)DB["serverUUID"]
                    };

                    list.Add(vo);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("{0} Error :: {1}", "GetQueueList", e);
            }
            return list;
        }

        public static void Insert(QueueVO vo)
        {
            // Strings are quoted and escaped, while the six integers go in bare. The column list
            // and the placeholders {0} to {9} must stay in the same order.
            string InsertQuery = String.Format(@"INSERT INTO queue (
                    queueCode, inputCode,
                    queueID, queueName, permition,
                    queueType, queueDataType, isGrouping, unauthorized, serverUUID
                ) VALUES (
                    '{0}', '{1}',
                    {2}, '{3}', '{4}',
                    {5}, {6}, {7}, {8}, '{9}'
                )",
                EscapeSql(vo.queueCode), EscapeSql(vo.inputCode), vo.queueID, EscapeSql(vo.queueName), EscapeSql(vo.permission),
                vo.queueType, vo.queueDataType, vo.isGrouping, vo.unauthorized, EscapeSql(vo.serverUUID)
                );

            SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite.Query.ExecuteQuery(InsertQuery);
        }

        public static void Update(QueueVO vo)
        {
            string UpdateQuery = "";

            // Each non-null string or non -1 integer appends ", column=value"; for example,
            // queueName "A" and queueType 2 give ", queueName='A', queueType=2".
            if (vo.inputCode != null)
            {
                UpdateQuery += String.Format(", inputCode='{0}'", EscapeSql(vo.inputCode));
            }

            if (vo.queueID != -1)
            {
                UpdateQuery += String.Format(", queueID={0}", vo.queueID);
            }

            if (vo.queueName != null)
            {
                UpdateQuery += String.Format(", queueName='{0}'", EscapeSql(vo.queueName));
            }

            if (vo.permission != null)
            {
                UpdateQuery += String.Format(", permition='{0}'", EscapeSql(vo.permission));
            }

            if (vo.queueType != -1)
            {
                UpdateQuery += String.Format(", queueType={0}", vo.queueType);
            }

            if (vo.queueDataType != -1)
            {
                UpdateQuery += String.Format(", queueDataType={0}", vo.queueDataType);
            }

            if (vo.isGrouping != -1)
            {
                UpdateQuery += String.Format(", isGrouping={0}", vo.isGrouping);
            }

            if (vo.unauthorized != -1)
            {
                UpdateQuery += String.Format(", unauthorized={0}", vo.unauthorized);
            }

            // Nothing is executed when every field is null or -1. Otherwise the leading comma is
            // removed, which leaves "queueName='A', queueType=2" for the SET clause.
            if (!UpdateQuery.Equals(""))
            {
                if (UpdateQuery.StartsWith(","))
                {
                    UpdateQuery = UpdateQuery.Substring(1);
                }

                // queueCode and serverUUID only select the row and are never changed here, so vo
                // must carry the target row's values for both.
                string setQuery = String.Format("update queue set {0} where queueCode='{1}' and serverUUID='{2}'", UpdateQuery, EscapeSql(vo.queueCode), EscapeSql(vo.serverUUID));                
                SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite.Query.ExecuteQuery(setQuery);
            }           
        }

        public static void Delete(QueueVO vo)
        {
            // Removes rows matching both queueCode and serverUUID; when nothing matches, nothing
            // is deleted.
            string deleteQuery = String.Format("DELETE FROM queue WHERE queueCode='{0}' and serverUUID='{1}'", EscapeSql(vo.queueCode), EscapeSql(vo.serverUUID));
            SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite.Query.ExecuteQuery(deleteQuery);
        }

        public static void DeleteByQid(QueueVO vo)
        {
            // Deletes every row with this queueID under the given server, which can be more than
            // one row if their codes differ.
            string deleteQuery = String.Format("DELETE FROM queue WHERE queueID={0} and serverUUID='{1}'", vo.queueID, EscapeSql(vo.serverUUID));
            SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite.Query.ExecuteQuery(deleteQuery);
        }

        /// <summary>
        /// Follows the same pattern as Update but selects rows by queueID and serverUUID, so
        /// queueID is never part of the SET list.
        /// </summary>
        public static void UpdateByQid(QueueVO vo)
        {
            string UpdateQuery = "";

            if (vo.inputCode != null)
            {
                UpdateQuery += String.Format(", inputCode='{0}'", EscapeSql(vo.inputCode));
            }            

            if (vo.queueName != null)
            {
                UpdateQuery += String.Format(", queueName='{0}'", EscapeSql(vo.queueName));
            }

            if (vo.permission != null)
            {
                UpdateQuery += String.Format(", permition='{0}'", EscapeSql(vo.permission));
            }

            if (vo.queueType != -1)
            {
                UpdateQuery += String.Format(", queueType={0}", vo.queueType);
            }

            if (vo.queueDataType != -1)
            {
                UpdateQuery += String.Format(", queueDataType={0}", vo.queueDataType);
            }

            if (vo.isGrouping != -1)
            {
                UpdateQuery += String.Format(", isGrouping={0}", vo.isGrouping);
            }

            if (vo.unauthorized != -1)
            {
                UpdateQuery += String.Format(", unauthorized={0}", vo.unauthorized);
            }

            if (vo.unauthorized != -1)
            {
                UpdateQuery += String.Format(", unauthorized={0}", vo.unauthorized);
            }

            if (!UpdateQuery.Equals(""))
            {
                if (UpdateQuery.StartsWith(","))
                {
                    UpdateQuery = UpdateQuery.Substring(1);
                }
                // Here queueID goes in quoted, as '{1}', unlike DeleteByQid, which writes it bare.
                string setQuery = String.Format("update queue set {0} where queueID='{1}' and serverUUID='{2}'", UpdateQuery, vo.queueID, EscapeSql(vo.serverUUID));
                SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite.Query.ExecuteQuery(setQuery);
            }
        }
    }
}
