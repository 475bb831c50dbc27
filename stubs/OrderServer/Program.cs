// Stand-in for the app's backend. It keeps the driver's orders and completed-order history in the
// JSON file named first on its command line, read on each call; a posted status is written back.
// Usage: OrderServer <data.json> --urls http://127.0.0.1:<port>
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Mvc;

var file = args[0];
var gate = new object();
JsonNode Load()
{
    lock (gate)
        return JsonNode.Parse(File.ReadAllText(file));
}

var builder = WebApplication.CreateBuilder(args[1..]);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();

app.MapGet("/orders", () => Load()["Orders"]);

app.MapPost("/orders/{id:int}/status", (int id, [FromBody] int status) =>
{
    lock (gate)
    {
        var store = Load();
        var order = store["Orders"].AsArray().FirstOrDefault(o => (int)o["OrderId"] == id);
        if (order == null)
            return Results.NotFound();
        order["OrderStatus"] = status;
        File.WriteAllText(file, store.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        Console.WriteLine($"order {id}: status {status}");
        return Results.Ok(order);
    }
});

app.MapGet("/history", () =>
{
    var history = Load()["History"].AsArray();
    return history.Count > 0
        ? new { Data = history, Message = "" }
        : new { Data = (JsonArray)null, Message = "No completed orders yet" };
});

app.Run();
