/*
 * Builds a translation table for configuration. A culture's JSON resource file and the matching
 * default-language file are both read as flat string maps. They are joined on their shared keys,
 * so each default-language text maps to its translated text. The result is added to the builder as
 * an in-memory JSON source. The default-language side is found by walking up the culture's parents
 * and is cached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Microsoft.Extensions.Configuration;

public static class ConfigurationBuilderExtensions
{
    /// <summary>
    /// Cached per path with the culture removed from the file name, so every culture's file of one
    /// resource shares the first default-language table loaded.
    /// </summary>
    private static readonly ConcurrentDictionary<string, IEnumerable<KeyValuePair<string, string>>> _resourcesCache = new(System.StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Returns the builder unchanged if the culture file is missing or empty, if no
    /// default-language file is found, or if no key has non-blank text on both sides. Example: a
    /// path file {"Hello":"Hello"} and a zh-CN file {"Hello":"你好"} add the configuration key "你好"
    /// with the value "Hello".
    /// </summary>
    public static IConfigurationBuilder AddLanguagePackage(this IConfigurationBuilder builder, string path, CultureInfo defaultCulture, string culture)
    {
        IEnumerable<KeyValuePair<string, string>> defaultLanage = File.Exists(path) ? JsonConvert.DeserializeObject<IDictionary<string, string>>(File.ReadAllText(path, Encoding.UTF8)) : default;
        if (defaultLanage != null && defaultLanage.Count() > 0)
        {
            // 翻译
            CultureInfo cultureInfo = defaultCulture != null ? (defaultCulture.Clone() as CultureInfo) : new CultureInfo("zh-CN");
            var lanage = GetDefaultLanage(path, cultureInfo, culture);
            if (lanage != null && lanage.Count() > 0)
            {
                IDictionary<string, string> lanagedict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                string value = string.Empty, newValue = string.Empty;
                foreach (var item in lanage)
                {
                    value = item.Value;
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        // Keys are matched with ordinal, case-sensitive equality. A key missing
                        // from the path file gives a null value and is skipped.
                        newValue = defaultLanage?.SingleOrDefault(x => x.Key == item.Key).Value;
                        if (!string.IsNullOrWhiteSpace(newValue))
                        {
                            // The default-language text becomes the key. If two entries share the
                            // same default text, compared case-insensitively, only the first
                            // translation is kept.
                            lanagedict.TryAdd(value, newValue);
                        }
                    }
                }

                if (lanagedict != null && lanagedict.Count > 0)
                {
                    _ = builder.AddJsonStream(new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(lanagedict))));
                }
            }
        }

        return builder;
    }

    /// <summary>
    /// Tries the path with every occurrence of the culture text replaced by the default culture's
    /// name, then by each parent's name. It stops at the first non-empty file or at the invariant
    /// culture, whose Parent is itself. Example: default en-US tries Home.en-US.json, then
    /// Home.en.json. A null result is cached too, so that key never rereads the disk.
    /// </summary>
    static IEnumerable<KeyValuePair<string, string>> GetDefaultLanage(string path, CultureInfo defaultCulture, string culture)
    {
        // Example: "Lang/Home.en-US.json" with culture "en-US" gives key "Lang/Home".
        string key = Path.Combine(Path.GetDirectoryName(path) ?? string.Empty, Path.GetFileNameWithoutExtension(path).Replace(culture, string.Empty).TrimEnd('.'));
        return _resourcesCache.GetOrAdd(key, _ =>
        {
            string newPath = string.Empty;
            IEnumerable<KeyValuePair<string, string>> dict = null;
            CultureInfo cultureInfo = defaultCulture;
            while (cultureInfo != cultureInfo.Parent)
            {
                newPath = path.Replace(culture, cultureInfo.Name);
                if (File.Exists(newPath))
                {
                    dict = JsonConvert.DeserializeObject<IDictionary<string, string>>(File.ReadAllText(newPath, Encoding.UTF8));
                }

                if (dict != null && dict.Count() > 0) break;
                cultureInfo = cultureInfo.Parent;
            }

            return dict;
        });
    }
}
