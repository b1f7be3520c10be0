using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;

namespace RenneVik.Localization.Json;

/// <summary>
/// JSON Html 本地化器
/// </summary>
public class JsonHtmlLocalizer : HtmlLocalizer
{
    /// <summary>
    /// 字符串本地化器
    /// </summary>
    private readonly IStringLocalizer _localizer;

    /// <summary>
    /// Json Html 本地化器
    /// </summary>
    /// <param name="localizer"></param>
    /// <exception cref="ArgumentNullException"></exception>
    public JsonHtmlLocalizer(IStringLocalizer localizer) : base(localizer)
    {
        // Kept in a field because both overridden indexers format through this localizer rather
        // than through the base class.
        _localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
    }

    /// <summary>
    /// 索引器
    /// </summary>
    /// <param name="name"></param>
    public override LocalizedHtmlString this[string name] => ToHtmlString(_localizer[name]);

    /// <summary>
    /// 索引器
    /// </summary>
    /// <param name="name"></param>
    /// <param name="arguments"></param>
    public override LocalizedHtmlString this[string name, params object[] arguments] => ToHtmlString(_localizer[name], arguments); // 多参数支持
}
