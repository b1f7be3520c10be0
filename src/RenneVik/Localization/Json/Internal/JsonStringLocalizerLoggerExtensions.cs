/*
 * Gives ILogger a precompiled Debug message that records which key was looked up, where it was
 * searched, and for which culture.
 */
using Microsoft.Extensions.Logging;
using System.Globalization;

namespace RenneVik.Localization.Json.Internal;

/// <summary>
/// JsonStringLocalizer 日志扩展
/// </summary>
internal static class JsonStringLocalizerLoggerExtensions
{
    /// <summary>
    /// Built once in the static constructor, so the message template is parsed a single time and
    /// each call only supplies the three values.
    /// </summary>
    private static readonly Action<ILogger, string, string, CultureInfo, Exception?> _searchedLocation;

    static JsonStringLocalizerLoggerExtensions()
    {
        _searchedLocation = LoggerMessage.Define<string, string, CultureInfo>(
            LogLevel.Debug,
            new EventId(1),
            "JsonStringLocalizer searched for '{Key}' in '{LocationSearched}' with culture '{Culture}'."
        );
    }

    /// <summary>
    /// Searched location.
    /// </summary>
    public static void SearchedLocation(this ILogger logger, string key, string searchedLocation, CultureInfo culture)
    {
        // No exception is ever passed, and the event is logged at Debug level with id 1.
        _searchedLocation(logger, key, searchedLocation, culture, null);
    }
}
