/*
 * Starts a local HTTP server that records the chat request and answers with a fixed translation,
 * then points DeepSeek:BaseUrl at it. The test looks up a key that is missing from the French
 * resources. It checks that the value is the server's answer and that the request named zh-CN and
 * fr-CA, with the key as the user message.
 */
using System.Globalization;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Xunit;

namespace RenneVik.Localization.Json.Tests;

public class DeepSeekClientTests
{
    [Fact]
    public async Task MissingKey_IsAnsweredByTheDeepSeekServer()
    {
        JsonElement received = default;
        var builder = WebApplication.CreateBuilder();
        // Port 0 lets the system choose a free port, which server.Urls reports after StartAsync.
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        await using var server = builder.Build();
        server.MapPost("/chat/completions", (JsonElement request) =>
        {
            // Clone keeps the element readable after the request's JSON document is released.
            received = request.Clone();
            return Results.Json(new { choices = new[] { new { message = new { role = "assistant", content = "Articles" } } } });
        });
        await server.StartAsync();

        var services = TestApp.Join(new() { ["Home.fr.json"] = """{"Title":"Accueil"}""" }, settings: new() { ["DeepSeek:BaseUrl"] = server.Urls.Single() });
        CultureInfo.CurrentUICulture = new CultureInfo("fr-CA");
        var items = services.GetRequiredService<IStringLocalizer<Home>>()["Items"];

        Assert.Equal("Articles", items.Value);
        var messages = received.GetProperty("messages").EnumerateArray().Select(m => m.GetProperty("content").GetString()).ToList();
        Assert.Contains("zh-CN", messages[0]);
        Assert.Contains("fr-CA", messages[0]);
        Assert.Equal("Items", messages[1]);
    }
}
