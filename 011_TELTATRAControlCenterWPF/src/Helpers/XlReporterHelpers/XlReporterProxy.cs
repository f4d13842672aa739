/*
 * Client of one XLReporter web API (http(s)://host:port/xlrweb). It signs in once, keeps the
 * token for every later request and signs out on Logout. Requests and answers are JSON.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.Extensions;
using XLReporter;

namespace TELTATRA.ControlCenter.WPF.Helpers.XlReporterHelpers;

public class XlReporterProxy : IXlReporterProxy
{
    private readonly HttpClient _client = new HttpClient();
    private readonly string _baseUri;
    private readonly ILogger _logger;
    private readonly IAsyncLock _tokenLock;
    /// <summary>
    /// Stays null until the first Send signs in. Logout and any 401 answer set it back to null, so
    /// the next Send signs in again.
    /// </summary>
    private string? _token;

    public XlReporterProxy(string baseUri, ILogger logger, IAsyncLockFactory asyncLockFactory)
    {
        _baseUri = baseUri.TrimEnd('/');
        _logger = logger;
        _tokenLock = asyncLockFactory.Create();
    }

    public Task<DataResponse<List<Template>>> GetTemplates() =>
        Send<DataResponse<List<Template>>>("templates", new RequestToken());

    public Task<DataResponse<List<Snippet>>> GetSnippetNames(string template) =>
        Send<DataResponse<List<Snippet>>>("snippets", new SnippetRequest(template));

    public Task<DataResponse<byte[]>> GetSnippetImage(string template, string snippetName) =>
        Send<DataResponse<byte[]>>("snippetimage", new SnippetImageRequest(template, snippetName));

    /// <summary>
    /// The format's enum name in lower case is sent as the type, e.g. Pdf becomes "pdf".
    /// </summary>
    public Task<DataResponse<byte[]>> GetReport(string template, XlReportFormatType reportFormat) =>
        Send<DataResponse<byte[]>>("report", new XLReportRequest(template, reportFormat.ToString().ToLowerInvariant(), string.Empty));

    public async Task Logout()
    {
        // Holds the same lock as sign-in, so a logout doesn't overlap a login. With no token there
        // is nothing to sign out.
        await _tokenLock.ExecuteAsync(async () =>
        {
            if (_token == null)
            {
                return;
            }

            await Post<object>("logout", new LogoutRequest(_token));
            _token = null;
        });
    }

    private async Task<T> Send<T>(string path, RequestToken request)
    {
        // Signs in with the current user name only when no token is held. The lock makes
        // concurrent first calls share one login instead of each posting their own.
        var token = await _tokenLock.ExecuteAsync(async () =>
            _token ??= (await Post<TokenRecord>("login", new LoginRequest(Environment.UserName, string.Empty))).token);

        // The with expression copies the request record and sets the token on the copy, so the
        // caller's instance is left unchanged.
        return await Post<T>(path, request with { token = token });
    }

    private async Task<T> Post<T>(string path, Request request)
    {
        // Serialized by its runtime type, so the derived request's own fields are written, not
        // just those of Request.
        var content = new StringContent(JsonSerializer.Serialize(request, request.GetType()), Encoding.UTF8, "application/json");
        using var response = await _client.PostAsync($"{_baseUri}/{path}", content);
        var body = await response.Content.ReadAsStringAsync();

        // Known statuses become typed exceptions that carry the answer's body. 401 also drops the
        // token so the next call signs in again, 402 and 403 report a licence problem, and 400
        // reports bad parameters.
        switch (response.StatusCode)
        {
            case HttpStatusCode.Unauthorized:
                _token = null;
                throw new XLReportApiCredentialsException(body);
            case HttpStatusCode.PaymentRequired:
            case HttpStatusCode.Forbidden:
                throw new XLReportApiLicenseException(body);
            case HttpStatusCode.BadRequest:
                throw new XLReportApiParameterException(body);
        }

        // Any other non-success status throws HttpRequestException here.
        response.EnsureSuccessStatusCode();
        _logger.Log(LogType.Debug, 0, $"XLReporter {path} answered {response.StatusCode}");
        // An empty body yields default(T) instead of a JSON parse error.
        return string.IsNullOrEmpty(body) ? default! : JsonSerializer.Deserialize<T>(body)!;
    }
}
