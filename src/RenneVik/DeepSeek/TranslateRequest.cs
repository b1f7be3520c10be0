namespace RenneVik.DeepSeek;

/// <summary>
/// 翻译请求
/// </summary>
public class TranslateRequest
{
    /// <summary>
    /// 待翻译的文本
    /// </summary>
    public string Content { get; set; } = string.Empty;

    /// <summary>
    /// 源语言，例如 zh-CN
    /// </summary>
    public string SourceLang { get; set; } = string.Empty;

    /// <summary>
    /// 目标语言，例如 en-US
    /// </summary>
    public string TargetLang { get; set; } = string.Empty;
}
