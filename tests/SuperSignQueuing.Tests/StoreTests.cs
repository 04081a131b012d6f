/*
 * Exercises the local SQLite store through DataHandler, InformationDAO and QueueDAO. The
 * constructor clears the connection pools, deletes the store folder and runs InitClientStore and
 * InitDB, so each test starts from the default information rows and no queues. The tests cover the
 * defaults, a store that can't be opened, insert-or-update of verified queues, changes scoped to
 * one server, and text with single quotes.
 */
using Microsoft.Data.Sqlite;
using SELSALIO.SuperSignQueuing.Common;
using SELSALIO.SuperSignQueuing.Manager.DataManager;
using SELSALIO.SuperSignQueuing.Manager.DataManager.DAO;
using SELSALIO.SuperSignQueuing.Manager.DataManager.VO;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace SuperSignQueuing.Tests
{
    /// <summary>
    /// The local store as MainWindow and the pages use it. Each test starts on an empty store
    /// folder; xunit runs the tests of one class one after another.
    /// </summary>
    public class StoreTests
    {
        public StoreTests()
        {
            // Pooled connections would still hold the file deleted below.
            SqliteConnection.ClearAllPools();
            // The delete is recursive, so the database file and anything else in the folder go
            // too.
            if (Directory.Exists(Directories.GetDBPath())) Directory.Delete(Directories.GetDBPath(), true);
            DataHandler.InitClientStore();
            // InitDB returns false when the store can't be opened, so this assert stops a test at
            // setup rather than letting it run on a broken store.
            Assert.True(DataHandler.InitDB());
        }

        /// <summary>What ResponseWebSocket does with one verified queue of a codeVerification reply.</summary>
        private static void Verify(string inputCode, string code, int qid, string name, string uuid)
        {
            QueueVO queueVO = new QueueVO
            {
                inputCode = inputCode,
                queueCode = code,
                queueID = qid,
                queueName = name,
                permission = "CP",
                queueType = 1,
                queueDataType = 1,
                isGrouping = 0,
                unauthorized = 0,
                serverUUID = uuid
            };
            // When no queue matches, GetQueueByCode returns an object whose queueCode is null
            // rather than null itself, and that case selects Insert.
            if (QueueDAO.GetQueueByCode(queueVO.queueCode).queueCode == null) QueueDAO.Insert(queueVO);
            else QueueDAO.Update(queueVO);
        }

        [Fact]
        public void InitDBGivesTheDefaultsAndKeepsStoredValues()
        {
            Dictionary<string, string> info = InformationDAO.GetInformation();
            Assert.Equal("", info["URL"]);
            Assert.Equal("0", info["auto"]);
            Assert.Equal("0", info["itemCnt"]);
            Assert.Equal("A", info["queueType"]);
            // The version key exists but its value is null, and it counts among the 15 default
            // keys.
            Assert.Null(info["version"]);
            Assert.Equal(15, info.Count);

            InformationDAO.Update(new InformationVO { infoKey = "URL", infoValue = "http://127.0.0.1:5000" });
            // A second InitDB keeps the stored URL rather than resetting it to the default empty
            // string.
            Assert.True(DataHandler.InitDB());
            Assert.Equal("http://127.0.0.1:5000", InformationDAO.GetInformation()["URL"]);
        }

        [Fact]
        public void InitDBReportsAStoreThatCantBeOpened()
        {
            // The constructor's InitDB opened pooled connections, so they are cleared again before
            // the folder is deleted.
            SqliteConnection.ClearAllPools();
            Directory.Delete(Directories.GetDBPath(), true);
            // The database file's place is taken by a folder.
            Directory.CreateDirectory(Path.Combine(Directories.GetDBPath(), "qmanager.db"));
            Assert.False(DataHandler.InitDB());
        }

        [Fact]
        public void CodeVerificationInsertsThenUpdatesAndClearsUnauthorized()
        {
            Verify("a100", "A100", 1, "Reception", "server-1");
            Verify("b200", "B200", 2, "Consultation", "server-2");

            // A failed getQueueStatus marks the stored queue unauthorized.
            QueueVO selected = QueueDAO.GetQueueByCode("A100");
            selected.unauthorized = 1;
            QueueDAO.Update(selected);
            Assert.Equal(1, QueueDAO.GetQueueByCode("A100").unauthorized);

            // Verify always sets unauthorized to 0 and Update writes the whole object, so
            // re-verifying clears the flag and also replaces the inputCode "a100" with "A100".
            Verify("A100", "A100", 1, "Front desk", "server-1");

            QueueVO queue = Assert.Single(QueueDAO.GetQueueList("server-1"));
            Assert.Equal("A100", queue.inputCode);
            Assert.Equal("Front desk", queue.queueName);
            Assert.Equal("CP", queue.permission);
            Assert.Equal(0, queue.unauthorized);
            // C300 was never stored, so the not-found object comes back.
            Assert.Null(QueueDAO.GetQueueByCode("C300").queueCode);
        }

        [Fact]
        public void ChangesByCodeAndByIdTouchOnlyTheirServer()
        {
            Verify("A100", "A100", 1, "Reception", "server-1");
            Verify("B200", "B200", 2, "Consultation", "server-1");
            Verify("X100", "X100", 1, "Other reception", "server-2");
            Verify("Y200", "Y200", 2, "Other consultation", "server-2");

            // Queue ID 1 exists under both servers, and only server-1's row may be renamed.
            QueueDAO.UpdateByQid(new QueueVO { queueID = 1, queueName = "Renamed", serverUUID = "server-1" });
            QueueDAO.DeleteByQid(new QueueVO { queueID = 2, serverUUID = "server-1" });
            // X100 belongs to server-2, so a delete scoped to server-1 must remove nothing.
            QueueDAO.Delete(new QueueVO { queueCode = "X100", serverUUID = "server-1" });

            Assert.Equal(new[] { "Renamed" }, QueueDAO.GetQueueList("server-1").Select(q => q.queueName));
            // Both server-2 rows are untouched and come back in the order they were inserted.
            Assert.Equal(new[] { "Other reception", "Other consultation" }, QueueDAO.GetQueueList("server-2").Select(q => q.queueName));
            // GetQueueListById is not scoped to a server: ID 1 matches "Renamed" on server-1 and
            // "Other reception" on server-2, giving 2.
            Assert.Equal(2, QueueDAO.GetQueueListById(1).Count);
        }

        [Fact]
        public void AQuoteComesBackUnchanged()
        {
            InformationDAO.Update(new InformationVO { infoKey = "caller", infoValue = "O'Neil" });
            Assert.Equal("O'Neil", InformationDAO.GetInformation()["caller"]);

            // Quotes go into every text column, including the server UUID that GetQueueList
            // filters on.
            Verify("a'1", "A'1", 7, "Mike's desk", "server'1");
            QueueVO queue = Assert.Single(QueueDAO.GetQueueList("server'1"));
            Assert.Equal("Mike's desk", queue.queueName);
            Assert.Equal("a'1", queue.inputCode);
        }
    }
}
