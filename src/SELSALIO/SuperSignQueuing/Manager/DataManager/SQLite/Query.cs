/*
 * Every call opens its own connection to qmanager.db in the Directories.GetDBPath folder, builds
 * one command with named parameters, and disposes both before returning. No connection or
 * transaction is shared, so each statement stands alone. SelectQuery copies all rows into
 * dictionaries while the reader is open, so callers never hold a live reader. ExecuteQuery returns
 * the count of changed rows.
 */
using Microsoft.Data.Sqlite;
using SELSALIO.SuperSignQueuing.Common;
using System;
using System.Collections.Generic;
using System.IO;

namespace SELSALIO.SuperSignQueuing.Manager.DataManager.SQLite
{
    /// <summary>
    /// Runs SQL on the one local database file in the folder that Directories.GetDBPath names.
    /// Values given in parameters are bound by name, for example "@key".
    /// </summary>
    public static class Query
    {
        public const string DBFileName = "qmanager.db";

        private static SqliteConnection Open()
        {
            // Microsoft.Data.Sqlite creates a missing file but not a missing folder, so
            // DataHandler.InitClientStore has to run before the first query.
            SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Directories.GetDBPath(), DBFileName));
            connection.Open();
            return connection;
        }

        private static SqliteCommand Command(SqliteConnection connection, string query, Dictionary<string, object> parameters)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = query;
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    // A null value is turned into DBNull.Value so that it binds as SQL NULL, as
                    // the version row of DataHandler.defaultInformation needs.
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                }
            }
            return command;
        }

        /// <summary>
        /// Returns a dictionary a row, keyed by column name: integers as Int32, NULL as null.
        /// </summary>
        public static List<Dictionary<string, object>> SelectQuery(string query, Dictionary<string, object> parameters = null)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, query, parameters))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    Dictionary<string, object> row = new Dictionary<string, object>();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        object value = reader.GetValue(i);
                        if (value is DBNull) value = null;
                        else if (value is long) value = Convert.ToInt32(value);
                        // Keys are the names the reader reports, so a column alias becomes the
                        // key; when two columns share a name, the later one wins.
                        row[reader.GetName(i)] = value;
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        public static int ExecuteQuery(string query, Dictionary<string, object> parameters = null)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, query, parameters))
            {
                // An INSERT OR IGNORE that hits an existing key changes no row and gives 0.
                return command.ExecuteNonQuery();
            }
        }
    }
}
