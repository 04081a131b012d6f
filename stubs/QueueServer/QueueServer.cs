// Stand-in for the queue server, which is part of a signage server and can't be had here.
// It serves the WebSocket that Q-Manager talks to at /SuperSignElite-w/queue, keeps its queues in
// memory (loaded from queues.json beside it) and takes admin actions typed on its console:
//   delete CODE | rename CODE NAME | reissue CODE
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;

namespace QueueServer;

public static class QueueServerProgram
{
    public const string Path = "/SuperSignElite-w/queue";

    public static void Main(string[] args)
    {
        WebApplication app = Build(args);
        app.Start();
        Console.WriteLine("Queue server stand-in: " + string.Join(", ", app.Urls.Select(url => url.Replace("http", "ws") + Path)));
        Console.WriteLine("Commands: delete CODE | rename CODE NAME | reissue CODE");
        QueueState state = app.Services.GetRequiredService<QueueState>();
        // The console is read off the main thread, so Ctrl+C and SIGTERM end the process.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine(state.Admin(line.Trim()));
            }
        }) { IsBackground = true }.Start();
        app.WaitForShutdown();
    }

    public static WebApplication Build(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.AddSingleton(QueueState.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "queues.json")));
        WebApplication app = builder.Build();
        app.UseWebSockets();
        app.Map(Path, async context =>
        {
            if (!context.WebSockets.IsWebSocketRequest)
            {
                context.Response.StatusCode = 400;
                return;
            }
            using WebSocket socket = await context.WebSockets.AcceptWebSocketAsync();
            // Stopping the server ends each connection at once instead of waiting for it.
            using CancellationTokenSource ended = CancellationTokenSource.CreateLinkedTokenSource(context.RequestAborted, app.Lifetime.ApplicationStopping);
            await app.Services.GetRequiredService<QueueState>().Serve(socket, ended.Token);
        });
        return app;
    }
}

public class QueueState
{
    private class Ticket
    {
        public int Id;
        public string Data;
        public long Ctime;
    }

    private class Queue
    {
        public string Code;
        public int Id;
        public string Name;
        public string Permission;
        public int Type;
        public int DataType;
        public int Grouping;
        public int Number;
        public List<Ticket> Waiting = new();
        /// <summary>Called tickets, most recent first.</summary>
        public List<Ticket> Done = new();
        public Ticket LastWaiting;
        public Ticket LastDone;
        public long Ctime;
        public long Mtime;
    }

    private readonly object gate = new();
    private readonly ConcurrentDictionary<WebSocket, SemaphoreSlim> clients = new();
    private readonly List<Queue> queues = new();
    private readonly string approval;
    private readonly string uuid;
    private int nextItemId = 1;

    private QueueState(string approval, string uuid)
    {
        this.approval = approval;
        this.uuid = uuid;
    }

    public static QueueState Load(string file)
    {
        JsonObject json = JsonNode.Parse(File.ReadAllText(file)).AsObject();
        QueueState state = new((string)json["approval"], (string)json["uuid"]);
        long now = Now();
        foreach (JsonNode q in json["queues"].AsArray())
        {
            state.queues.Add(new Queue
            {
                Code = (string)q["code"],
                Id = (int)q["q_id"],
                Name = (string)q["q_name"],
                Permission = (string)q["permission"],
                Type = (int)q["q_type"],
                DataType = (int)q["q_data_type"],
                Grouping = (int)q["grouping"],
                Ctime = now,
                Mtime = now
            });
        }
        return state;
    }

    private static long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    public async Task Serve(WebSocket socket, CancellationToken aborted)
    {
        SemaphoreSlim sending = new(1, 1);
        clients[socket] = sending;
        byte[] buffer = new byte[8192];
        try
        {
            while (socket.State == WebSocketState.Open)
            {
                using MemoryStream message = new();
                WebSocketReceiveResult result;
                do
                {
                    result = await socket.ReceiveAsync(buffer, aborted);
                    message.Write(buffer, 0, result.Count);
                }
                while (!result.EndOfMessage && result.MessageType != WebSocketMessageType.Close);

                if (result.MessageType == WebSocketMessageType.Close)
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                    break;
                }
                JsonObject response = Handle(JsonNode.Parse(message.ToArray()).AsObject(), out JsonObject push);
                await Send(socket, sending, response);
                if (push != null) await Push(push);
            }
        }
        catch (Exception e) when (e is WebSocketException || e is OperationCanceledException)
        {
        }
        finally
        {
            clients.TryRemove(socket, out _);
        }
    }

    private static async Task Send(WebSocket socket, SemaphoreSlim sending, JsonObject message)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(message.ToJsonString());
        await sending.WaitAsync();
        try
        {
            await socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None);
        }
        finally
        {
            sending.Release();
        }
    }

    private async Task Push(JsonObject message)
    {
        foreach (KeyValuePair<WebSocket, SemaphoreSlim> client in clients)
        {
            try
            {
                await Send(client.Key, client.Value, (JsonObject)message.DeepClone());
            }
            catch (Exception)
            {
                clients.TryRemove(client.Key, out _);
            }
        }
    }

    private JsonObject Message(string type, string command, string resultCode, JsonArray data, string callback) => new()
    {
        ["type"] = type,
        ["command"] = command,
        ["info"] = new JsonObject { ["uuid"] = uuid },
        ["data"] = data,
        ["option"] = new JsonObject(),
        ["resultCode"] = resultCode,
        ["callback"] = callback
    };

    private JsonObject Handle(JsonObject request, out JsonObject push)
    {
        push = null;
        string command = (string)request["command"];
        string callback = (string)request["callback"] ?? "";
        JsonArray data = request["data"] as JsonArray;
        JsonObject item = data != null && data.Count > 0 ? data[0].AsObject() : new JsonObject();
        lock (gate)
        {
            if (command == "init")
            {
                return Message("response", command, "C200", new JsonArray(new JsonObject { ["approvalStatus"] = approval }), callback);
            }
            Queue queue = queues.Find(q => q.Code == (string)item["code"]);
            if (queue == null)
            {
                return Message("response", command, "C400", new JsonArray(), callback);
            }
            Ticket ticket = null;
            int itemId = item["q_item_id"]?.GetValue<int>() ?? -1;
            switch (command)
            {
                case "codeVerification":
                    return Message("response", command, "C200", new JsonArray(new JsonObject
                    {
                        ["code"] = queue.Code,
                        ["q_id"] = queue.Id,
                        ["q_name"] = queue.Name,
                        ["permission"] = queue.Permission,
                        ["q_type"] = queue.Type,
                        ["q_data_type"] = queue.DataType,
                        ["grouping"] = queue.Grouping
                    }), callback);
                case "getQueueStatus":
                    return Message("response", command, "C200", new JsonArray(Status(queue, item["is_waiting"]?.GetValue<int>() ?? 1)), callback);
                case "produceQueue":
                    ticket = new Ticket { Id = nextItemId++, Data = (++queue.Number).ToString(), Ctime = Now() };
                    queue.Waiting.Add(ticket);
                    queue.LastWaiting = ticket;
                    break;
                case "consumeQueue":
                    ticket = itemId == -1 ? queue.Waiting.FirstOrDefault() : queue.Waiting.Find(t => t.Id == itemId);
                    if (ticket == null) return Taken(queue, command, callback);
                    queue.Waiting.Remove(ticket);
                    queue.Done.Insert(0, ticket);
                    queue.LastDone = ticket;
                    break;
                case "recall":
                    ticket = queue.Done.Find(t => t.Id == itemId);
                    if (ticket == null) return Taken(queue, command, callback);
                    queue.Done.Remove(ticket);
                    queue.Done.Insert(0, ticket);
                    queue.LastDone = ticket;
                    break;
                case "resetQueue":
                    queue.Waiting.Clear();
                    queue.Done.Clear();
                    queue.LastWaiting = queue.LastDone = null;
                    queue.Number = 0;
                    break;
                default:
                    return Message("response", command, "C500", new JsonArray(), callback);
            }
            queue.Mtime = Now();
            JsonObject status = Status(queue, 1);
            if (command == "produceQueue")
            {
                status["q_item_id"] = ticket.Id;
                status["q_item_data"] = ticket.Data;
            }
            push = Message("event", command, "C200", new JsonArray(Status(queue, 1)), "");
            return Message("response", command, "C200", new JsonArray(status), callback);
        }
    }

    /// <summary>The asked ticket is no longer there: C401 inside data[0], nothing changed.</summary>
    private JsonObject Taken(Queue queue, string command, string callback)
    {
        JsonObject status = Status(queue, 1);
        status["resultCode"] = "C401";
        return Message("response", command, "C200", new JsonArray(status), callback);
    }

    private static JsonObject Status(Queue queue, int isWaiting)
    {
        JsonArray items = new();
        IEnumerable<Ticket> list = isWaiting == 1 ? Enumerable.Reverse(queue.Waiting) : queue.Done;
        foreach (Ticket t in list)
        {
            items.Add(new JsonObject { ["q_item_id"] = t.Id, ["q_item_data"] = t.Data, ["ctime"] = t.Ctime });
        }
        return new JsonObject
        {
            ["code"] = queue.Code,
            ["q_id"] = queue.Id,
            ["is_waiting"] = isWaiting,
            ["waiting_count"] = queue.Waiting.Count,
            ["q_type"] = queue.Type,
            ["q_data_type"] = queue.DataType,
            ["last_waiting_q_item_id"] = queue.LastWaiting?.Id ?? -1,
            ["last_waiting_q_item_data"] = queue.LastWaiting?.Data ?? "",
            ["last_done_q_item_id"] = queue.LastDone?.Id ?? -1,
            ["last_done_q_item_data"] = queue.LastDone?.Data ?? "",
            ["q_item_list"] = items,
            ["ctime"] = queue.Ctime,
            ["mtime"] = queue.Mtime
        };
    }

    /// <summary>One console line: delete CODE, rename CODE NAME or reissue CODE.</summary>
    public string Admin(string line)
    {
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 2) return "Commands: delete CODE | rename CODE NAME | reissue CODE";
        JsonObject push;
        string answer;
        lock (gate)
        {
            Queue queue = queues.Find(q => q.Code == words[1]);
            if (queue == null) return "No queue with code " + words[1];
            switch (words[0])
            {
                case "delete":
                    queues.Remove(queue);
                    push = Message("event", "deleteQueue", "C200", new JsonArray(new JsonObject { ["q_id"] = queue.Id, ["q_name"] = queue.Name }), "");
                    answer = "Deleted " + queue.Name;
                    break;
                case "rename" when words.Length == 3:
                    queue.Name = words[2];
                    push = Message("event", "updateQueue", "C200", new JsonArray(new JsonObject { ["q_id"] = queue.Id, ["q_name"] = queue.Name }), "");
                    answer = "Renamed to " + queue.Name;
                    break;
                case "reissue":
                    string oldCode = queue.Code;
                    do
                    {
                        queue.Code = oldCode.Substring(0, 1) + Random.Shared.Next(100, 1000);
                    }
                    while (queue.Code == oldCode || queues.Count(q => q.Code == queue.Code) > 1);
                    push = Message("event", "reIssueCode", "C200", new JsonArray(new JsonObject { ["code"] = oldCode, ["q_name"] = queue.Name }), "");
                    answer = "New code for " + queue.Name + ": " + queue.Code;
                    break;
                default:
                    return "Commands: delete CODE | rename CODE NAME | reissue CODE";
            }
        }
        Push(push).Wait();
        return answer;
    }
}
