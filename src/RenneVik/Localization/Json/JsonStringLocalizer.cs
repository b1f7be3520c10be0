/*
 * Serves localized strings from JSON files below a resources directory. It keeps one flattened,
 * case-insensitive key-to-value dictionary per culture name, built on first use or by a background
 * preload that the constructor starts, and cached for the life of the instance. With a concrete
 * resource name it reads one file per culture, {name}.{culture}.json, or a variant with the name's
 * dots turned into folders; with null, blank or "*" it merges every *.{culture}.json in the
 * directory tree. The indexers walk from the current UI culture through its parents, and when no
 * non-blank value turns up they ask the translation client to translate the key and wait for the
 * answer.
 */
using Furion;
using Furion.Localization;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.Json;
using RenneVik.DeepSeek;
using RenneVik.Localization.Json.Internal;

namespace RenneVik.Localization.Json;

/// <summary>
/// 基于 JSON 文件的字符串本地化器
/// </summary>
public class JsonStringLocalizer : IStringLocalizer
{
    /// <summary>
    /// JsonDocument选项
    /// </summary>
    private static readonly JsonDocumentOptions jsonDocumentOptions = new()
    {
        CommentHandling = JsonCommentHandling.Skip,
        AllowTrailingCommas = true
    };

    /// <summary>
    /// 资源目录的路径
    /// </summary>
    private readonly string _resourcesPath;

    /// <summary>
    /// 资源名称名称，可以是具体的资源名称，也支持通配符*
    /// </summary>
    private readonly string _resourceName;

    /// <summary>
    /// 日志服务
    /// </summary>
    private readonly ILogger _logger;

    /// <summary>
    /// 已加载的资源缓存，按语言名称索引
    /// </summary>
    private readonly ConcurrentDictionary<string, Dictionary<string, string>> _resourcesCache = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// 缓存默认文化
    /// </summary>
    private readonly CultureInfo _defaultCulture;

    /// <summary>
    /// 初始化状态标志
    /// </summary>
    private volatile bool _isPreloaded;

    /// <summary>
    /// 初始化JsonStringLocalizer的新实例
    /// </summary>
    /// <param name="resourcesPath">资源目录的路径</param>
    /// <param name="resourceName">资源名称名称，可以是具体的资源名称，也支持通配符*</param>
    /// <param name="logger">日志服务</param>
    /// <param name="hostEnvironment">主机环境</param>
    public JsonStringLocalizer(string resourcesPath, string resourceName, ILogger logger, IHostEnvironment? hostEnvironment = null)
    {
        // The logger is required, and the path is resolved once here, so later changes to the
        // working directory do not move the resources.
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));

        _resourcesPath = EnsurePathWithHostEnvironment(resourcesPath, hostEnvironment);
        // A null name becomes "*"; BuildResourcesCache also treats a blank name or "*" as the
        // wildcard mode that merges every matching file.
        _resourceName = resourceName ?? "*";

        var config = App.GetConfig<LocalizationSettingsOptions>("LocalizationSettings", true);
        // Without a configured DefaultCulture this is zh-CN, and an unknown name can make the
        // CultureInfo constructor throw, failing construction. The value is used only by the
        // preload below.
        _defaultCulture = new CultureInfo(config?.DefaultCulture ?? "zh-CN");

        // 启动后台预加载任务（fire-and-forget）
        _ = Task.Run(PreloadCommonLanguagesAsync);
    }

    /// <summary>
    /// 并发操作的锁对象
    /// </summary>
    private readonly object _initializationLock = new();

    /// <summary>
    /// 缓存最后一次搜索的位置
    /// </summary>
    private string _searchedLocation;

    /// <summary>
    /// 按语言名称缓存的搜索位置
    /// </summary>
    private readonly ConcurrentDictionary<string, string> _searchedLocations = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// 获取具有指定名称的本地化字符串资源
    /// </summary>
    public LocalizedString this[string name]
    {
        get
        {
            // Keys match ignoring case, because every cached dictionary uses OrdinalIgnoreCase.
            ArgumentNullException.ThrowIfNull(name);

            // Read from the calling thread, so the request's UI culture drives both the walk and
            // the translation target.
            var culture = CultureInfo.CurrentUICulture;

            string? value = null;
            string? searchedLocation = null;

            // 尝试当前文化及其所有父文化
            while (culture != culture.Parent)
            {
                // For en-US this checks en-US, then en, and stops at the invariant culture, whose
                // Parent is itself, so the invariant resources are not consulted here. Each step
                // may load and cache that culture's files.
                var resources = GetResourcesForCulture(culture.Name);
                // A key stored with a JSON null or a blank value still ends the walk, which leaves
                // value empty for the translation step below.
                if (resources != null && resources.TryGetValue(name, out value))
                {
                    // This is the location recorded when this culture's resources were built.
                    searchedLocation = _searchedLocations.GetValueOrDefault(culture.Name);
                    break;
                }
                culture = culture.Parent;
            }

            // When nothing matched, culture is now the invariant culture and the logged location
            // is empty.
            _logger.SearchedLocation(name, searchedLocation ?? string.Empty, culture);

            // Missing, null and whitespace-only values all go to translation, with the key itself
            // sent as zh-CN source text and the current UI culture as the target.
            if (string.IsNullOrWhiteSpace(value))
            {
                var deepSeekClient = App.GetService<IDeepSeekClient>();

                // This blocks the calling thread until the translation finishes. The result is not
                // added to the cache, so every lookup of an untranslated key makes a new request.
                value = deepSeekClient.TranslateAsync(new TranslateRequest()
                {
                    Content = name,
                    SourceLang = "zh-CN",
                    TargetLang = CultureInfo.CurrentUICulture.Name,
                })
                .ConfigureAwait(false)
                .GetAwaiter()
                .GetResult();
            }

            // resourceNotFound is true only when translation also produced null, and the key is
            // then returned as the value. A translated value has a null location unless the key
            // was found blank in a file.
            return new LocalizedString(name, value ?? name, resourceNotFound: value == null, searchedLocation: searchedLocation);
        }
    }

    /// <summary>
    /// 获取格式化后的字符串
    /// </summary>
    public LocalizedString this[string name, params object[] arguments]
    {
        get
        {
            ArgumentNullException.ThrowIfNull(name);

            var culture = CultureInfo.CurrentUICulture;

            string? value = null;
            string? searchedLocation = null;

            // 尝试当前文化及其所有父文化
            while (culture != culture.Parent)
            {
                // Uses the same culture walk and translation fallback as the single-name indexer;
                // only the formatting step differs.
                var resources = GetResourcesForCulture(culture.Name);
                if (resources != null && resources.TryGetValue(name, out value))
                {
                    searchedLocation = _searchedLocations.GetValueOrDefault(culture.Name);
                    break;
                }
                culture = culture.Parent;
            }

            _logger.SearchedLocation(name, searchedLocation ?? string.Empty, culture);

            if (string.IsNullOrWhiteSpace(value))
            {
                var deepSeekClient = App.GetService<IDeepSeekClient>();

                value = deepSeekClient.TranslateAsync(new TranslateRequest()
                {
                    Content = name,
                    SourceLang = "zh-CN",
                    TargetLang = CultureInfo.CurrentUICulture.Name,
                })
                .ConfigureAwait(false)
                .GetAwaiter()
                .GetResult();
            }

            // The found, translated or fallback text is used as a composite format string: "Total
            // {0}" with arguments [3] gives "Total 3". Unbalanced braces or an index past the
            // arguments make string.Format throw FormatException.
            var actualValue = string.Format(value ?? name, arguments);

            // resourceNotFound describes the lookup before formatting, not the formatted text.
            return new LocalizedString(name, actualValue, resourceNotFound: value == null, searchedLocation: searchedLocation);
        }
    }

    /// <summary>
    /// 返回所有字符串
    /// </summary>
    /// <param name="includeParentCultures">是否包括父文化</param>
    /// <returns></returns>
    public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures)
    {
        // Takes the calling thread's UI culture at the time of the call.
        return GetAllStrings(includeParentCultures, CultureInfo.CurrentUICulture);
    }

    /// <summary>
    /// 创建一个带有特定文化的新 <see cref="IStringLocalizer"/>。
    /// </summary>
    /// <param name="culture">文化名称</param>
    /// <returns>JsonStringLocalizer的实例</returns>
    public IStringLocalizer WithCulture(CultureInfo culture)
    {
        // 对于JSON资源，我们直接返回当前实例
        // 因为文化特定的逻辑在资源文件的命名和组织中处理
        return this;
    }

    /// <summary>
    /// 返回所有字符串（可指定文化）
    /// </summary>
    protected IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures, CultureInfo culture)
    {
        // This method is an iterator, so the null check and all loading run only when the result
        // is enumerated.
        ArgumentNullException.ThrowIfNull(culture);

        // With parents, the names are the case-insensitive union across the chain above the
        // invariant culture; without them, only the requested culture's keys are used.
        var resourceNames = includeParentCultures
            ? GetAllStringsFromCultureHierarchy(culture)
            : GetAllResourceStrings(culture);

        foreach (var name in resourceNames)
        {
            // With parents, each value is read along the same culture chain, nearest culture
            // first; without, from the requested culture only.
            var current = culture;
            string? actualValue;
            do
            {
                // For a key that exists only in en, an en-US request with parents reads en-US,
                // misses, moves to en and finds it there. A stored JSON null also counts as
                // missing and keeps the walk going.
                actualValue = GetResourcesForCulture(current.Name)?.GetValueOrDefault(name);
                current = current.Parent;
            }
            while (actualValue == null && includeParentCultures && current != current.Parent);
            // The location is the shared, most recently loaded one, which can belong to a
            // different culture than the value.
            yield return new LocalizedString(name, actualValue ?? name, resourceNotFound: actualValue == null, searchedLocation: _searchedLocation);
        }
    }

    /// <summary>
    /// 获取指定文化的资源
    /// </summary>
    /// <param name="cultureName">文化名称</param>
    /// <returns>资源字典</returns>
    private Dictionary<string, string>? GetResourcesForCulture(string cultureName)
    {
        // The fast path avoids creating a delegate; a miss falls through to BuildResourcesCache,
        // whose GetOrAdd handles concurrent first loads.
        if (_resourcesCache.TryGetValue(cultureName, out var resources))
        {
            return resources;
        }

        // The returned dictionary is the cached instance, shared by every lookup of that culture.
        return BuildResourcesCache(cultureName);
    }

    /// <summary>
    /// 异步预加载常用语言资源（后台任务）
    /// </summary>
    private async Task PreloadCommonLanguagesAsync()
    {
        // Runs on a thread-pool thread started from the constructor. Any failure is only logged,
        // and lookups then load each culture on demand.
        try
        {
            // 避免重复预加载
            if (_isPreloaded)
            {
                return;
            }

            // 延迟执行，等待服务完全初始化
            await Task.Yield();

            // Checking the flag both outside and inside the lock keeps the body from running
            // twice. Lookups never take this lock and can build the same cultures concurrently
            // through GetOrAdd.
            lock (_initializationLock)
            {
                if (_isPreloaded)
                {
                    return;
                }

                var stopwatch = Stopwatch.StartNew();
                _logger.LogInformation("开始预加载语言资源...");

                // 预加载默认文化
                if (_defaultCulture != null && !string.IsNullOrWhiteSpace(_defaultCulture.Name))
                {
                    _logger.LogInformation("预加载默认语言: {Culture}", _defaultCulture.Name);
                    // Goes through BuildResourcesCache directly, so a culture that a lookup has
                    // already cached is kept as it is.
                    BuildResourcesCache(_defaultCulture.Name);
                }

                // 预加载当前UI文化（如果不同于默认文化）
                var currentUiCulture = CultureInfo.CurrentUICulture;
                // This is the UI culture seen by the background task, which can differ from the
                // culture of later requests.
                if (currentUiCulture != null && !string.IsNullOrWhiteSpace(currentUiCulture.Name))
                {
                    _logger.LogInformation("预加载当前UI文化: {Culture}", currentUiCulture.Name);
                    if (_defaultCulture == null || !string.Equals(currentUiCulture.Name, _defaultCulture.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        // Only this exact culture is loaded, not its parents.
                        BuildResourcesCache(currentUiCulture.Name);
                    }
                }

                // 预加载不变文化
                _logger.LogInformation("预加载不变文化（空字符串）");
                // The empty name is the invariant culture's. In wildcard mode it searches for
                // files matching *..json, and the indexers' walks never reach it.
                BuildResourcesCache(string.Empty);

                // Set last, so a failed run leaves the flag false; the task is started once per
                // instance, so no retry follows.
                _isPreloaded = true;
                stopwatch.Stop();

                _logger.LogInformation("语言资源预加载完成，耗时：{ElapsedMilliseconds}毫秒", stopwatch.ElapsedMilliseconds);
            }
        }
        catch (Exception ex)
        {
            // 后台任务异常不影响主流程，仅记录日志
            _logger.LogWarning(ex, "预加载语言资源时发生错误，将在首次请求时延迟加载");
        }
    }

    /// <summary>
    /// 从文化层次结构获取所有字符串
    /// </summary>
    private IEnumerable<string> GetAllStringsFromCultureHierarchy(CultureInfo startingCulture)
    {
        var currentCulture = startingCulture;
        // The set ignores case, as the resource dictionaries do.
        var resourceNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // Stops before the invariant culture, matching the indexers' walk.
        while (currentCulture != currentCulture.Parent)
        {
            var resources = GetResourcesForCulture(currentCulture.Name);
            if (resources != null)
            {
                foreach (var key in resources.Keys)
                {
                    resourceNames.Add(key);
                }
            }
            currentCulture = currentCulture.Parent;
        }

        // Returns the set itself, so names come in no defined order.
        return resourceNames;
    }

    /// <summary>
    /// 获取特定文化的所有资源字符串
    /// </summary>
    private IEnumerable<string> GetAllResourceStrings(CultureInfo culture)
    {
        // Also an iterator, so this culture's files load on first enumeration.
        var resources = GetResourcesForCulture(culture.Name);
        if (resources != null)
        {
            foreach (var key in resources.Keys)
            {
                yield return key;
            }
        }
    }

    /// <summary>
    /// 构建资源缓存
    /// </summary>
    /// <param name="culture">文化名称</param>
    /// <returns>资源字典</returns>
    private Dictionary<string, string>? BuildResourcesCache(string culture)
    {
        // GetOrAdd may run this factory more than once when threads race on the same culture. Only
        // one dictionary is stored, but each run can write the location fields.
        return _resourcesCache.GetOrAdd(culture, _ =>
        {
            try
            {
                var searchedLocation = string.Empty;
                Dictionary<string, string>? resources = null;

                // 检查是否使用通配符
                if (!string.IsNullOrWhiteSpace(_resourceName) && !string.Equals(_resourceName, "*", StringComparison.OrdinalIgnoreCase))
                {
                    // 具体资源名称：搜索特定的资源文件
                    resources = LoadSpecificResourceFile(culture, out searchedLocation);
                }
                else
                {
                    // 通配符模式：搜索匹配的资源文件
                    resources = LoadWildcardResources(culture, out searchedLocation);
                }

                // Only a non-empty location overwrites the shared field, so a culture with no
                // files keeps the previous location; it is also kept for this culture.
                if (!string.IsNullOrWhiteSpace(searchedLocation))
                {
                    _searchedLocation = searchedLocation;
                    _searchedLocations[culture] = searchedLocation;
                }

                // Null from the loaders becomes an empty dictionary, so a culture with no files is
                // remembered and never searched again by this instance; files added later are not
                // seen.
                return resources ?? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "加载文化 {Culture} 的资源文件时发生错误", culture);
                // Errors are cached as an empty dictionary as well, so a culture that failed to
                // load stays empty for the life of this instance.
                return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
        });
    }

    /// <summary>
    /// 加载特定资源文件
    /// </summary>
    /// <param name="culture">文化名称</param>
    /// <param name="searchedLocation">搜索的位置</param>
    /// <returns>资源字典</returns>
    private Dictionary<string, string>? LoadSpecificResourceFile(string culture, out string searchedLocation)
    {
        // The location stays empty when neither candidate file exists.
        searchedLocation = string.Empty;

        // 构建文件名：{ResourceName}.{Culture}.json
        var fileName = $"{_resourceName}.{culture}.json";
        // For example, name Areas.Admin.Home with culture en-US first tries
        // Areas.Admin.Home.en-US.json directly under the resources directory.
        var filePath = Path.Combine(_resourcesPath, fileName);

        if (File.Exists(filePath))
        {
            searchedLocation = filePath;
            // A file that exists but fails to parse yields null while its location is still
            // recorded.
            return ParseJsonFile(filePath);
        }

        // 如果文件名包含多个点，尝试作为相对路径处理
        if (fileName.Count(c => c == '.') > 1)
        {
            // Removing .json leaves Areas.Admin.Home.en-US, and lastDot then finds the dot in
            // front of the culture.
            var relativePath = Path.GetFileNameWithoutExtension(fileName);
            var lastDot = relativePath.LastIndexOf('.');
            if (lastDot > 0)
            {
                // Dots in the name become folder separators, keeping the culture and extension
                // dotted: Areas/Admin/Home.en-US.json, using the platform's separator.
                var pathWithSeparator = relativePath.Substring(0, lastDot).Replace('.', Path.DirectorySeparatorChar) + "." + culture + ".json";
                filePath = Path.Combine(_resourcesPath, pathWithSeparator);

                if (File.Exists(filePath))
                {
                    searchedLocation = filePath;
                    return ParseJsonFile(filePath);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 加载通配符匹配的资源文件
    /// </summary>
    /// <param name="culture">文化名称</param>
    /// <param name="searchedLocation">搜索的位置</param>
    /// <returns>资源字典</returns>
    private Dictionary<string, string>? LoadWildcardResources(string culture, out string searchedLocation)
    {
        searchedLocation = string.Empty;
        // Case-insensitive like the per-file dictionaries, so keys from different files that
        // differ only in case collapse into one entry.
        var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // 确保资源目录存在
        if (!Directory.Exists(_resourcesPath))
        {
            _logger.LogWarning("资源目录不存在: {ResourcesPath}", _resourcesPath);
            // Because the empty result is cached, this warning appears once per culture that gets
            // built.
            return null;
        }

        try
        {
            // 构建搜索模式
            var searchPattern = $"*.{culture}.json";

            // Searches the whole tree: *.en-US.json matches Home.en-US.json and
            // Admin/Users.en-US.json, while a file named for en does not match en-US.
            var matchedFiles = Directory
                .GetFiles(_resourcesPath, searchPattern, SearchOption.AllDirectories)
                .Distinct(StringComparer.OrdinalIgnoreCase) // 去重防止重复加载
                .ToArray(); // 转换为数组避免重复枚举

            if (matchedFiles.Length == 0)
            {
                _logger.LogDebug("未找到匹配模式 {SearchPattern} 的资源文件", searchPattern);
                return null;
            }

            // Once any file matches, the location is the directory itself rather than a file, even
            // if none of the files yields a key.
            searchedLocation = _resourcesPath;

            // 限制并行度，避免过高负载
            var parallelOptions = new ParallelOptions
            {
                MaxDegreeOfParallelism = 4
            };

            // 并行加载多个文件以提高性能
            Parallel.ForEach(matchedFiles, parallelOptions, (file) =>
            {
                try
                {
                    // Up to four files parse at once. Each builds its own dictionary, and only the
                    // merge below touches shared state.
                    var fileResources = ParseJsonFile(file);
                    if (fileResources != null)
                    {
                        // 合并资源（后加载的覆盖先加载的）
                        lock (result)
                        {
                            // Dictionary is not thread-safe, hence the lock. When two files share
                            // a key, whichever file's merge runs last wins.
                            foreach (var kvp in fileResources)
                            {
                                result[kvp.Key] = kvp.Value;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure in one file is logged, and the remaining files still merge.
                    _logger.LogWarning(ex, "解析文件 {File} 时发生错误", file);
                }
            });

            // Null when no file yielded any key.
            return result.Count > 0 ? result : null;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "加载通配符资源时发生错误");
            return null;
        }
    }

    /// <summary>
    /// 解析 JSON 文件
    /// </summary>
    /// <param name="filePath">文件路径</param>
    /// <returns>资源字典</returns>
    private Dictionary<string, string>? ParseJsonFile(string filePath)
    {
        try
        {
            // Each file gets its own flat, case-insensitive map. Keys that repeat within one file
            // keep the last value read.
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // 使用FileStream优化文件读取性能
            using var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan);
            // Decodes as UTF-8; by default StreamReader still honours a byte order mark for
            // another encoding.
            using var streamReader = new StreamReader(fileStream, Encoding.UTF8);
            var jsonContent = streamReader.ReadToEnd();
            // Comments are skipped and trailing commas allowed, per jsonDocumentOptions; other
            // malformed JSON throws JsonException, which is caught below.
            using var document = JsonDocument.Parse(jsonContent, jsonDocumentOptions);

            // 递归解析 JSON 元素
            ParseJsonElement(document.RootElement, string.Empty, result);

            _logger.LogDebug("成功解析JSON文件: {FilePath}, 包含 {Count} 个键值对", filePath, result.Count);
            return result;
        }
        catch (FileNotFoundException)
        {
            // This can still happen if the file disappears between the caller's check and the
            // open.
            _logger.LogWarning("JSON文件不存在: {FilePath}", filePath);
            return null;
        }
        catch (JsonException jsonEx)
        {
            _logger.LogError(jsonEx, "JSON文件格式错误: {FilePath}", filePath);
            return null;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "读取JSON文件时发生错误: {FilePath}", filePath);
            return null;
        }
    }

    /// <summary>
    /// 递归解析 JSON 元素
    /// </summary>
    /// <param name="element">JSON 元素</param>
    /// <param name="currentPath">当前路径</param>
    /// <param name="result">结果字典</param>
    private void ParseJsonElement(JsonElement element, string currentPath, Dictionary<string, string> result)
    {
        // Flattens the tree into dotted paths: {"a":{"b":"x"}} gives a.b = x, and
        // {"list":["x","y"]} gives list[0] = x and list[1] = y.
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                foreach (var property in element.EnumerateObject())
                {
                    // Properties at the root take their bare names. A property whose own name
                    // contains a dot, such as "a.b", collides with the nested path a.b, and the
                    // one written later wins.
                    var newPath = string.IsNullOrWhiteSpace(currentPath) ? property.Name : $"{currentPath}.{property.Name}";
                    ParseJsonElement(property.Value, newPath, result);
                }
                break;

            case JsonValueKind.Array:
                var index = 0;
                foreach (var item in element.EnumerateArray())
                {
                    // Array items append [index] with no dot, so a top-level array yields the keys
                    // [0], [1] and so on.
                    var arrayPath = $"{currentPath}[{index}]";
                    ParseJsonElement(item, arrayPath, result);
                    index++;
                }
                break;

            case JsonValueKind.String:
                // Strings are stored unescaped, as GetString returns them.
                result[currentPath] = element.GetString()!;
                break;

            case JsonValueKind.Number:
            case JsonValueKind.True:
            case JsonValueKind.False:
                // Numbers and booleans keep their JSON text, so 1.50 stays "1.50" and true stays
                // "true".
                result[currentPath] = element.GetRawText();
                break;

            case JsonValueKind.Null:
                // A JSON null is stored as a null value, so the indexers find the key, see an
                // empty value and fall back to translation.
                result[currentPath] = null!;
                break;
        }
    }

    /// <summary>
    /// 确保路径使用主机环境
    /// </summary>
    /// <param name="resourcesPath"></param>
    /// <param name="hostEnvironment"></param>
    /// <returns></returns>
    private string EnsurePathWithHostEnvironment(string resourcesPath, IHostEnvironment? hostEnvironment)
    {
        // A rooted path is used unchanged, with no check that it exists.
        if (Path.IsPathRooted(resourcesPath))
        {
            return resourcesPath;
        }

        if (hostEnvironment != null)
        {
            // For example, Resources becomes {ContentRootPath}/Resources, which is used only if
            // that directory exists.
            var hostPath = Path.Combine(hostEnvironment.ContentRootPath, resourcesPath);
            if (Directory.Exists(hostPath))
            {
                return Path.GetFullPath(hostPath);
            }
        }

        // Otherwise the working directory is used even when the directory there does not exist;
        // the wildcard loader then logs a warning and finds nothing.
        return Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), resourcesPath));
    }
}
