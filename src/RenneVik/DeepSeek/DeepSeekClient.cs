/*
 * Translates text by posting a chat request to BaseUrl's chat/completions endpoint and returning
 * the content of the first choice's message. The request has a system instruction that names the
 * source and target languages, followed by the text as the user message. Settings come from the
 * DeepSeek configuration section through App, so they take effect only after UseInject has given
 * App the host's configuration.
 */
using Furion;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;

namespace RenneVik.DeepSeek;

/// <summary>
/// 通过 DeepSeek 对话补全接口翻译文本的客户端
/// </summary>
public class DeepSeekClient : IDeepSeekClient
{
    /// <summary>
    /// HTTP 客户端
    /// </summary>
    private readonly HttpClient _httpClient;

    public DeepSeekClient(HttpClient httpClient) => _httpClient = httpClient;

    /// <summary>
    /// 翻译文本，返回第一个回答的内容
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public async Task<string> TranslateAsync(TranslateRequest request)
    {
        // Bound on each call rather than held from the constructor; without the section the
        // defaults apply and ApiKey is null.
        var options = App.GetConfig<DeepSeekOptions>("DeepSeek", true) ?? new DeepSeekOptions();

        // TrimEnd keeps a single slash before chat/completions when BaseUrl ends in /.
        using var message = new HttpRequestMessage(HttpMethod.Post, $"{options.BaseUrl.TrimEnd('/')}/chat/completions")
        {
            Content = JsonContent.Create(new
            {
                model = options.Model,
                messages = new[]
                {
                    new { role = "system", content = $"Translate the user's text from {request.SourceLang} to {request.TargetLang}. Answer with the translation alone." },
                    new { role = "user", content = request.Content }
                }
            })
        };
        message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", options.ApiKey);

        using var response = await _httpClient.SendAsync(message).ConfigureAwait(false);
        // A non-success status throws here, before the body is read.
        response.EnsureSuccessStatusCode();
        using var document = JsonDocument.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        // A reply without choices[0].message.content throws instead of returning a value.
        return document.RootElement.GetProperty("choices")[0].GetProperty("message").GetProperty("content").GetString()!;
    }
}
