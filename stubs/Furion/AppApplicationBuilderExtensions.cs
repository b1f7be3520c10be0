// Stand-in for Furion's start call on the built app: hands App the host's services and configuration.
using Furion;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.AspNetCore.Builder;

/// <summary>
/// Joins the built app to <see cref="App"/>.
/// </summary>
public static class AppApplicationBuilderExtensions
{
    public static IApplicationBuilder UseInject(this IApplicationBuilder app)
    {
        App.RootServices = app.ApplicationServices;
        App.Configuration = app.ApplicationServices.GetRequiredService<IConfiguration>();
        return app;
    }
}
