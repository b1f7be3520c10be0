using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace RenneVik.Localization.Json.Tests;

/// <summary>
/// Joins a web app to the library as a Furion web app does, over resource files that a test writes.
/// </summary>
public static class TestApp
{
    /// <summary>
    /// Writes each file under Resources/ of a new content root and returns the built app's services.
    /// </summary>
    public static IServiceProvider Join(Dictionary<string, string> files, ResourcesType resourcesType = ResourcesType.TypeBased, Dictionary<string, string?>? settings = null)
    {
        var root = Directory.CreateTempSubdirectory().FullName;
        foreach (var (name, json) in files)
        {
            var path = Path.Combine(root, "Resources", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            File.WriteAllText(path, json);
        }

        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = root });
        builder.Configuration.AddInMemoryCollection(settings);
        builder.Services.AddJsonLocalization(options =>
        {
            options.ResourcesPath = "Resources";
            options.ResourcesType = resourcesType;
        });
        var app = builder.Build();
        app.UseInject();
        return app.Services;
    }
}
