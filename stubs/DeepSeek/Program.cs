// Stand-in server for DeepSeek's chat API, which can't be reached here. It does not translate:
// POST /chat/completions answers in the API's shape with one choice whose content is the user
// message's text marked as the stand-in's, such as "[stand-in] Items".
using System.Text.Json;

var app = WebApplication.CreateBuilder(args).Build();

app.MapPost("/chat/completions", (JsonElement request) =>
{
    var text = request.GetProperty("messages").EnumerateArray()
        .Last(m => m.GetProperty("role").GetString() == "user")
        .GetProperty("content").GetString();
    return Results.Json(new
    {
        id = Guid.NewGuid().ToString(),
        @object = "chat.completion",
        created = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
        model = request.GetProperty("model").GetString(),
        choices = new[]
        {
            new { index = 0, message = new { role = "assistant", content = $"[stand-in] {text}" }, finish_reason = "stop" }
        }
    });
});

app.Run();
