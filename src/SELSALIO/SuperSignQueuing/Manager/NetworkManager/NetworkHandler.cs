/*
 * Connect blocks until the socket opens or fails. On success it keeps the socket and a
 * cancellation source, raises Login, and starts Receive on the thread pool with those two objects.
 * Receive joins the frames of each message, raises Response for text, and raises Logout when the
 * loop ends, unless the token was cancelled. TerminateNetworkHandler clears the field and cancels
 * before closing, which silences that loop. Response and a Logout from Receive arrive on a pool
 * thread, not the caller's.
 */
using SELSALIO.SuperSignQueuing.Common;
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SELSALIO.SuperSignQueuing.Manager.NetworkManager
{
    /// <summary>
    /// WebSocket client to the queue server. Raises NetworkEvent with Login when the socket opens,
    /// Response for each text message received (from the receiving thread), and Logout once when
    /// it can't connect or the connection ends; TerminateNetworkHandler raises nothing.
    /// </summary>
    public class NetworkHandler
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(NetworkHandler));

        public event EventHandler NetworkEvent;

        private ClientWebSocket socket;
        /// <summary>
        /// Cancelled by TerminateNetworkHandler, so that the receive loop of that socket ends
        /// without raising Logout.
        /// </summary>
        private CancellationTokenSource terminated;

        /// <summary>
        /// Returns once the socket is open or has failed. The work runs on the thread pool, so a
        /// call from the UI thread can't deadlock on its own dispatcher.
        /// </summary>
        public void Connect(string url)
        {
            ClientWebSocket ws = new ClientWebSocket();
            try
            {
                // Wait wraps any failure, including a malformed url, in an AggregateException,
                // which the catch below handles.
                Task.Run(() => ws.ConnectAsync(new Uri(url), CancellationToken.None)).Wait();
            }
            catch (Exception e)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, "Connect " + url + " :" + e);
                ws.Dispose();
                NetworkEvent?.Invoke(this, new NetworkEventArgs(NetworkEventType.Logout));
                return;
            }
            CancellationTokenSource cts = new CancellationTokenSource();
            // The fields are set only after a successful connect, so a failed attempt leaves them
            // untouched.
            socket = ws;
            terminated = cts;
            LogViewManager.SetLogger(log, LogViewManager.LogType.Info, "Connected " + url);
            NetworkEvent?.Invoke(this, new NetworkEventArgs(NetworkEventType.Login));
            // The socket and token are passed as arguments, so replacing the fields later does not
            // move this loop to another socket.
            Task.Run(() => Receive(ws, cts.Token));
        }

        private async Task Receive(ClientWebSocket ws, CancellationToken token)
        {
            // A 20000-byte message is read in three chunks (8192 + 8192 + 3616) and decoded only
            // once it is whole, so a UTF-8 character split between chunks still decodes correctly.
            byte[] buffer = new byte[8192];
            try
            {
                while (ws.State == WebSocketState.Open)
                {
                    MemoryStream message = new MemoryStream();
                    WebSocketReceiveResult result;
                    do
                    {
                        // No token is given here; the loop ends either on a close frame or when
                        // Dispose in TerminateNetworkHandler faults this receive.
                        result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
                        message.Write(buffer, 0, result.Count);
                    }
                    while (!result.EndOfMessage && result.MessageType != WebSocketMessageType.Close);

                    if (result.MessageType == WebSocketMessageType.Close) break;
                    // Binary messages are read and dropped, and so is text received after
                    // termination.
                    if (result.MessageType == WebSocketMessageType.Text && !token.IsCancellationRequested)
                    {
                        NetworkEvent?.Invoke(this, new NetworkEventArgs(NetworkEventType.Response, Encoding.UTF8.GetString(message.ToArray())));
                    }
                }
            }
            catch (Exception e)
            {
                if (!token.IsCancellationRequested) LogViewManager.SetLogger(log, LogViewManager.LogType.Error, "Receive :" + e);
            }
            // Logout is raised only when the loop ended by itself, for example on a server close
            // or a network error.
            if (!token.IsCancellationRequested)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Info, "Disconnected");
                NetworkEvent?.Invoke(this, new NetworkEventArgs(NetworkEventType.Logout));
            }
        }

        public void SendMessage(string message)
        {
            // The field is copied into a local so that a concurrent TerminateNetworkHandler
            // setting it to null cannot break the send after the check.
            ClientWebSocket ws = socket;
            if (ws == null || ws.State != WebSocketState.Open)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Warn, "SendMessage without connection :" + message);
                return;
            }
            try
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, "SendMessage :" + message);
                byte[] bytes = Encoding.UTF8.GetBytes(message);
                // This call blocks until the message is sent. Errors are only logged, so the
                // caller is not told about a failure.
                Task.Run(() => ws.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None)).Wait();
            }
            catch (Exception e)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, "SendMessage :" + e);
            }
        }

        public void TerminateNetworkHandler()
        {
            ClientWebSocket ws = socket;
            if (ws == null) return;
            socket = null;
            terminated.Cancel();
            try
            {
                if (ws.State == WebSocketState.Open)
                {
                    // Only our side's close is sent, and the wait is at most 1000 ms. Dispose then
                    // runs either way.
                    Task.Run(() => ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None)).Wait(1000);
                }
            }
            catch (Exception e)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, "TerminateNetworkHandler :" + e);
            }
            ws.Dispose();
        }
    }
}
