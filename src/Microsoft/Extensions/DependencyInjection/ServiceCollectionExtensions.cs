/*
 * Registers JSON-backed localization services: factories for string and HTML localizers, generic
 * and non-generic string localizers, and a typed HTTP client. An optional options callback is
 * applied through the options system.
 */
using System;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Localization;
using RenneVik.DeepSeek;
using RenneVik.Localization.Json;
using RenneVik.Localization.Json.Internal;

namespace Microsoft.Extensions.DependencyInjection;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddJsonLocalization(this IServiceCollection services)
    {
        if (services == null)
        {
            throw new ArgumentNullException(nameof(services));
        }

        // Adds the options infrastructure so IOptions<JsonLocalizationOptions> resolves with
        // defaults when no callback is given. The other overload gets the same through Configure.
        _ = services.AddOptions();

        AddJsonLocalizationServices(services);

        return services;
    }

    public static IServiceCollection AddJsonLocalization(this IServiceCollection services, Action<JsonLocalizationOptions> setupAction)
    {
        if (services == null)
        {
            throw new ArgumentNullException(nameof(services));
        }
        if (setupAction == null)
        {
            throw new ArgumentNullException(nameof(setupAction));
        }

        AddJsonLocalizationServices(services, setupAction);

        return services;
    }

    internal static void AddJsonLocalizationServices(IServiceCollection services)
    {
        // TryAdd leaves any earlier registration of the same service in place, so a factory
        // registered before this call is kept.
        services.TryAddSingleton<IStringLocalizerFactory, JsonStringLocalizerFactory>();
        // Unlike its neighbours, this is added on every call. As the latest registration, it is
        // the one resolved even if another HTML localizer factory was registered earlier.
        services.AddSingleton<IHtmlLocalizerFactory, JsonHtmlLocalizerFactory>();
        // The framework StringLocalizer<T> asks the registered IStringLocalizerFactory for a
        // localizer for T.
        services.TryAddTransient(typeof(IStringLocalizer<>), typeof(Microsoft.Extensions.Localization.StringLocalizer<>));
        services.TryAddTransient(typeof(IStringLocalizer), typeof(RenneVik.Localization.Json.Internal.StringLocalizer));
        // Missing keys are translated by this client, which JsonStringLocalizer resolves through App.
        services.AddHttpClient<IDeepSeekClient, DeepSeekClient>();
    }

    internal static void AddJsonLocalizationServices(IServiceCollection services, Action<JsonLocalizationOptions> setupAction)
    {
        AddJsonLocalizationServices(services);

        // Runs after the service registrations. Each call adds another callback, and the callbacks
        // run in registration order when the options are first built.
        _ = services.Configure(setupAction);
    }
}
