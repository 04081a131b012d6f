/*
 * Runs NetworkHandler against an in-process QueueServer built by QueueServerProgram.Build on a
 * loopback port that the operating system picks. It checks the events the handler raises. Every
 * event goes into a BlockingCollection, and each test takes them in order with a ten-second limit,
 * so a missing event fails the test instead of hanging it. Each test connects and expects Login
 * before it sends anything. xunit builds a new instance for each test, so each test gets a fresh
 * server, handler and event queue.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using QueueServer;
using SELSALIO.SuperSignQueuing.Common;
using SELSALIO.SuperSignQueuing.Manager.DataManager;
using SELSALIO.SuperSignQueuing.Manager.NetworkManager;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace SuperSignQueuing.Tests
{
    /// <summary>
    /// NetworkHandler against the stand-in queue server, started here on 127.0.0.1 and a free
    /// port, joined as MainWindow joins them.
    /// </summary>
    public class NetworkTests : IAsyncLifetime
    {
        /// <summary>
        /// The longest that Next waits for a single event before it fails the test.
        /// </summary>
        private static readonly TimeSpan wait = TimeSpan.FromSeconds(10);

        private WebApplication server;
        private string address;
        private readonly NetworkHandler handler = new NetworkHandler();
        private readonly BlockingCollection<NetworkEventArgs> events = new BlockingCollection<NetworkEventArgs>();

        public async Task InitializeAsync()
        {
            // Port 0 lets the operating system choose a free port, so parallel runs don't collide;
            // the real address is only known once StartAsync has bound it.
            server = QueueServerProgram.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await server.StartAsync();
            address = server.Urls.First();
            handler.NetworkEvent += (sender, e) => events.Add((NetworkEventArgs)e);
        }

        public async Task DisposeAsync()
        {
            handler.TerminateNetworkHandler();
            await server.DisposeAsync();
        }

        /// <summary>As GUIEventHandler's ConnectServer case turns the login page's address into the socket's.</summary>
        private void Connect(string url)
        {
            handler.Connect(url.Replace("http", "ws") + "/SuperSignElite-w/queue");
        }

        private NetworkEventArgs Next()
        {
            Assert.True(events.TryTake(out NetworkEventArgs e, wait), "no network event");
            return e;
        }

        private JObject NextResponse()
        {
            NetworkEventArgs e = Next();
            Assert.Equal(NetworkEventType.Response, e.eventType);
            return JObject.Parse(e.eventData);
        }

        private void Send(string command, JObject item)
        {
            // A null item sends an empty data array, which is how init is sent.
            JArray data = item == null ? new JArray() : new JArray(item);
            handler.SendMessage(DataHandler.GetWebSocketBody(data, new JObject(), command, command).ToString());
        }

        [Fact]
        public void ConnectRaisesLoginAndInitIsApproved()
        {
            Connect(address);
            Assert.Equal(NetworkEventType.Login, Next().eventType);

            Send("init", null);
            JObject response = NextResponse();
            Assert.Equal("response", (string)response["type"]);
            Assert.Equal("init", (string)response["command"]);
            Assert.Equal("approval", (string)response["data"][0]["approvalStatus"]);
            Assert.False(string.IsNullOrEmpty((string)response["info"]["uuid"]));
        }

        [Fact]
        public void ProduceGetsItsResponseAndThePushedEvent()
        {
            Connect(address);
            Assert.Equal(NetworkEventType.Login, Next().eventType);

            Send("produceQueue", new JObject { { "code", "A100" }, { "q_item_data", "" } });
            JObject response = NextResponse();
            // A produce yields two Response events, first the reply to this client and then the
            // server's broadcast, and the assertions depend on that order.
            JObject push = NextResponse();

            Assert.Equal("response", (string)response["type"]);
            Assert.Equal("C200", (string)response["resultCode"]);
            // The item number is "1" because every test starts on a newly built server with no
            // items yet.
            Assert.Equal("1", (string)response["data"][0]["q_item_data"]);
            Assert.Equal("event", (string)push["type"]);
            Assert.Equal("produceQueue", (string)push["command"]);
            Assert.Equal(1, (int)push["data"][0]["waiting_count"]);
            Assert.Equal("1", (string)push["data"][0]["last_waiting_q_item_data"]);
        }

        [Fact]
        public void AMessageLargerThanTheReceiveBufferComesWhole()
        {
            Connect(address);
            Assert.Equal(NetworkEventType.Login, Next().eventType);

            // A 50,000-character queue name makes the pushed message too big for one receive, so
            // the equality check holds only if the handler puts the fragments back together.
            string name = new string('x', 50000);
            // The rename goes straight into the server's QueueState from its service container,
            // and the server then pushes updateQueue to the connected client without any request.
            server.Services.GetRequiredService<QueueState>().Admin("rename A100 " + name);
            JObject push = NextResponse();
            Assert.Equal("updateQueue", (string)push["command"]);
            Assert.Equal(name, (string)push["data"][0]["q_name"]);
        }

        [Fact]
        public async Task StoppingTheServerRaisesLogoutOnce()
        {
            Connect(address);
            Assert.Equal(NetworkEventType.Login, Next().eventType);

            await server.StopAsync();
            Assert.Equal(NetworkEventType.Logout, Next().eventType);
            // Half a second with no further event shows that Logout was raised only once.
            Assert.False(events.TryTake(out _, TimeSpan.FromMilliseconds(500)));
        }

        [Fact]
        public void ConnectWhereNothingListensRaisesLogout()
        {
            // Binding to port 0 and stopping at once yields a port where, most likely, nothing
            // listens, so the connection is refused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Connect("http://127.0.0.1:" + port);
            Assert.Equal(NetworkEventType.Logout, Next().eventType);
            // An empty address turns into just the path, which is not an absolute URI, and this
            // must also end in Logout.
            Connect("");
            Assert.Equal(NetworkEventType.Logout, Next().eventType);
        }

        [Fact]
        public void TerminateRaisesNothingAndLeavesNothingToSendOn()
        {
            Connect(address);
            Assert.Equal(NetworkEventType.Login, Next().eventType);

            handler.TerminateNetworkHandler();
            // Sending after termination must raise no event at all, neither a Response nor a
            // Logout.
            Send("init", null);
            Assert.False(events.TryTake(out _, TimeSpan.FromMilliseconds(500)));
        }
    }
}
