/*
 * Checks that LogViewManager.SetLogger also raises the static LogViewEvent with a SendLog
 * GUIEventArgs, whose text carries the logger's class name, the bracketed level and the message.
 * The test subscribes a handler and logs one error line and one debug line. It unsubscribes in a
 * finally block and then checks the two captured lines in order.
 */
using SELSALIO.SuperSignQueuing.Common;
using System;
using System.Collections.Generic;
using Xunit;

namespace SuperSignQueuing.Tests
{
    public class LogViewManagerTests
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(LogViewManagerTests));

        [Fact]
        public void SetLoggerFeedsTheLogViewerWithLevelAndClassName()
        {
            List<GUIEventArgs> lines = new List<GUIEventArgs>();
            EventHandler handler = (sender, e) =>
            {
                GUIEventArgs args = (GUIEventArgs)e;
                // Only lines with this test's marker are kept, since any other code logging at the
                // same time raises the same static event; the lock guards the list against
                // concurrent raises.
                if (args.eventData.Contains("viewer-feed")) lock (lines) lines.Add(args);
            };
            LogViewManager.LogViewEvent += handler;
            try
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, "viewer-feed error");
                LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, "viewer-feed debug");
            }
            finally
            {
                LogViewManager.LogViewEvent -= handler;
            }

            Assert.Equal(2, lines.Count);
            Assert.All(lines, line => Assert.Equal(GUIEventType.SendLog, line.eventType));
            // EndsWith allows for whatever SetLogger puts before the class name.
            Assert.EndsWith("LogViewManagerTests: [ERROR] viewer-feed error", lines[0].eventData);
            Assert.Contains("[DEBUG]", lines[1].eventData);
        }
    }
}
