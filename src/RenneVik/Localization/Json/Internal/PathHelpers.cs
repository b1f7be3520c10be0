namespace RenneVik.Localization.Json.Internal;

/// <summary>
/// 路径辅助方法
/// </summary>
public static class PathHelpers
{
    /// <summary>
    /// 获取应用程序的根目录
    /// </summary>
    /// <returns></returns>
    public static string? GetApplicationRoot()
    {
        // Returns the directory of the assembly holding this helper, not of the caller.
        return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
    }
}
