namespace RenneVik.Localization.Json;

/// <summary>
/// 资源文件类型
/// </summary>
public enum ResourcesType
{
    /// <summary>
    /// 基于文化
    /// </summary>
    CultureBased = 0,

    /// <summary>
    /// 基于类型
    /// </summary>
    TypeBased = 1
}
