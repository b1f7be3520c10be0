namespace RenneVik.DeepSeek;

/// <summary>
/// DeepSeek 配置，来自配置节 DeepSeek
/// </summary>
public class DeepSeekOptions
{
    /// <summary>
    /// API 地址
    /// </summary>
    public string BaseUrl { get; set; } = "https://api.deepseek.com";

    /// <summary>
    /// API 密钥
    /// </summary>
    public string? ApiKey { get; set; }

    /// <summary>
    /// 模型
    /// </summary>
    public string Model { get; set; } = "deepseek-chat";
}
