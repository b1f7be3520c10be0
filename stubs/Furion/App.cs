// Stand-in for Furion's App: configuration and services of the host that UseInject handed in.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Furion;

/// <summary>
/// Static access to the running app's configuration and services.
/// </summary>
public static class App
{
    /// <summary>
    /// The host's root services, set by UseInject.
    /// </summary>
    internal static IServiceProvider? RootServices { get; set; }

    /// <summary>
    /// The host's configuration, set by UseInject.
    /// </summary>
    internal static IConfiguration? Configuration { get; set; }

    /// <summary>
    /// Binds the configuration section at path; null where the section is missing. The stand-in
    /// has no post-configuration, so the flag changes nothing.
    /// </summary>
    public static TOptions? GetConfig<TOptions>(string path, bool postConfigure = false)
    {
        var section = Configuration?.GetSection(path);
        return section != null && section.Exists() ? section.Get<TOptions>() : default;
    }

    /// <summary>
    /// Resolves a service from the host's services; null before UseInject or when none is
    /// registered.
    /// </summary>
    public static TService? GetService<TService>() where TService : class => RootServices?.GetService<TService>();
}
