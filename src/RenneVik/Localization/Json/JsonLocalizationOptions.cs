/*
 * Extends the standard localization options with a resource layout setting, which defaults to
 * TypeBased.
 */
using Microsoft.Extensions.Localization;

namespace RenneVik.Localization.Json;

public class JsonLocalizationOptions : LocalizationOptions
{
    public ResourcesType ResourcesType { get; set; } = ResourcesType.TypeBased;
}
