/*
 * Wraps a single localizer that the injected factory creates from an empty base name and the
 * executing assembly's directory. Every lookup is passed straight through to that localizer.
 */
using Microsoft.Extensions.Localization;

namespace RenneVik.Localization.Json.Internal;

/// <summary>
/// 可复用的 <see cref="IStringLocalizer"/> 实现。
/// 在根资源目录中查找本地化文件。
/// </summary>
internal class StringLocalizer : IStringLocalizer
{
    private readonly IStringLocalizer _localizer;

    public StringLocalizer(IStringLocalizerFactory factory)
    {
        // 使用应用程序根来查找资源，而不是激活类型的目录
        _localizer = factory.Create(string.Empty, PathHelpers.GetApplicationRoot());
    }

    public LocalizedString this[string name] => _localizer[name];

    /// <summary>
    /// Arguments are passed on unchanged, so the wrapped localizer does the formatting.
    /// </summary>
    public LocalizedString this[string name, params object[] arguments] => _localizer[name, arguments];

    public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures)
    {
        return _localizer.GetAllStrings(includeParentCultures);
    }
}
