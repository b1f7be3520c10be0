using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;

namespace RenneVik.Localization.Json;

/// <summary>
/// JSON Html 本地化器
/// </summary>
public class JsonHtmlLocalizerFactory : IHtmlLocalizerFactory
{
    /// <summary>
    /// 字符串本地化器
    /// </summary>
    private readonly IStringLocalizerFactory _stringLocalizerFactory;

    /// <summary>
    /// Json Html 本地化器
    /// </summary>
    /// <param name="stringLocalizerFactory"></param>
    public JsonHtmlLocalizerFactory(IStringLocalizerFactory stringLocalizerFactory) => _stringLocalizerFactory = stringLocalizerFactory;

    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="resourceSource"></param>
    /// <returns></returns>
    public IHtmlLocalizer Create(Type resourceSource) => new JsonHtmlLocalizer(_stringLocalizerFactory.Create(resourceSource));

    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="baseName"></param>
    /// <param name="location"></param>
    /// <returns></returns>
    public IHtmlLocalizer Create(string baseName, string location)
    {
        // This is the length of the location prefix removed from baseName. It stays 0 when
        // baseName does not start with location; the match ignores case.
        var resourceLocationLenght = 0;
        if (baseName.StartsWith(location, StringComparison.OrdinalIgnoreCase))
        {
            resourceLocationLenght = location.Length;
        }
        // One dot right after the prefix is skipped too. Example: baseName "App.Views.Home" with
        // location "App" gives 3, then 4, so key is "Views.Home".
        if (baseName.Length > resourceLocationLenght && baseName[resourceLocationLenght] == '.')
        {
            resourceLocationLenght++;
        }
        var key = baseName.Substring(resourceLocationLenght);

        // 调用统一JSON资源文件逻辑
        var localizer = _stringLocalizerFactory.Create(key, location);
        // The string factory receives baseName without the location prefix, and location unchanged.
        return new JsonHtmlLocalizer(localizer);
    }
}
