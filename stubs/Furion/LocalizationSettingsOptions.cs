// Stand-in for Furion's LocalizationSettingsOptions: the one setting this library reads.
namespace Furion.Localization;

/// <summary>
/// The LocalizationSettings configuration section.
/// </summary>
public class LocalizationSettingsOptions
{
    /// <summary>
    /// Culture of the default-language texts, such as zh-CN.
    /// </summary>
    public string? DefaultCulture { get; set; }
}
