/*
 * Creates JSON-backed string localizers and caches one per resource directory and resource name,
 * so repeated requests for the same resource share a localizer and the files it loaded. For a
 * type, the resource name is the type's full name without the assembly-name prefix. For a base
 * name, the resource directory is resolved against a rooted location. Both paths go through
 * GetOrCreate, which in culture-based mode swaps the name for "*" so that one shared localizer
 * reads every file in the directory.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Collections.Concurrent;

namespace RenneVik.Localization.Json;

/// <summary>
/// 基于 JSON 文件的字符串本地化器工厂
/// </summary>
public class JsonStringLocalizerFactory : IStringLocalizerFactory
{
    /// <summary>
    /// 已创建的本地化器，按资源目录和资源名称索引；每个本地化器只加载一次文件
    /// </summary>
    private readonly ConcurrentDictionary<string, JsonStringLocalizer> _localizerCache = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// 本地化选项
    /// </summary>
    private readonly JsonLocalizationOptions _options;

    /// <summary>
    /// 日志工厂
    /// </summary>
    private readonly ILoggerFactory _loggerFactory;

    /// <summary>
    /// 主机环境
    /// </summary>
    private readonly IHostEnvironment? _hostEnvironment;

    /// <summary>
    /// The host environment is optional and is handed unchanged to each localizer this factory
    /// builds.
    /// </summary>
    public JsonStringLocalizerFactory(IOptions<JsonLocalizationOptions> options, ILoggerFactory loggerFactory, IHostEnvironment? hostEnvironment = null)
    {
        _options = options.Value;
        _loggerFactory = loggerFactory;
        _hostEnvironment = hostEnvironment;
    }

    /// <summary>
    /// 创建基于类型的本地化器：资源名称为类型全名去掉程序集名称前缀
    /// </summary>
    /// <param name="resourceSource"></param>
    /// <returns></returns>
    public IStringLocalizer Create(Type resourceSource)
    {
        ArgumentNullException.ThrowIfNull(resourceSource);

        // Example: Example.Controllers.HomeController in assembly Example gives Controllers.HomeController.
        var resourceName = resourceSource.FullName!;
        var prefix = resourceSource.Assembly.GetName().Name + ".";
        if (resourceName.StartsWith(prefix, StringComparison.Ordinal))
        {
            // A type whose full name does not start with the assembly name keeps its full name as
            // the resource name.
            resourceName = resourceName.Substring(prefix.Length);
        }

        return GetOrCreate(_options.ResourcesPath, resourceName);
    }

    /// <summary>
    /// 创建指定资源名称的本地化器；location 为根目录时，资源目录位于其下
    /// </summary>
    /// <param name="baseName"></param>
    /// <param name="location"></param>
    /// <returns></returns>
    public IStringLocalizer Create(string baseName, string location)
    {
        // A location that isn't rooted, such as "Example", leaves the configured ResourcesPath as
        // it is. A rooted one puts that path under it.
        var resourcesPath = Path.IsPathRooted(location) ? Path.Combine(location, _options.ResourcesPath) : _options.ResourcesPath;
        return GetOrCreate(resourcesPath, baseName);
    }

    /// <summary>
    /// 获取或创建本地化器；基于文化时读取资源目录下的所有文件
    /// </summary>
    private JsonStringLocalizer GetOrCreate(string resourcesPath, string resourceName)
    {
        if (_options.ResourcesType == ResourcesType.CultureBased)
        {
            // Every type and base name then maps to one key per directory, such as Resources|*, so
            // all callers share one localizer.
            resourceName = "*";
        }

        // The key ignores case, so Resources|Home and resources|home share an entry. Under
        // contention GetOrAdd may run the factory more than once, but only one localizer is stored
        // and returned.
        return _localizerCache.GetOrAdd($"{resourcesPath}|{resourceName}",
            _ => new JsonStringLocalizer(resourcesPath, resourceName, _loggerFactory.CreateLogger<JsonStringLocalizer>(), _hostEnvironment));
    }
}
