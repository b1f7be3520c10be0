namespace RenneVik.DeepSeek;

/// <summary>
/// DeepSeek 客户端
/// </summary>
public interface IDeepSeekClient
{
    /// <summary>
    /// 翻译文本，返回译文
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    Task<string> TranslateAsync(TranslateRequest request);
}
