/*
 * Defines the request messages for the reporting server as records, so equality is by value and
 * positional parameters become init-only properties. Report, snippet and snippet-image requests
 * inherit a settable token from RequestToken, while sign-in carries no token and sign-out takes
 * its token as a constructor argument.
 */
using System.Text.Json;
using System.Text.Json.Nodes;


namespace TELTATRA.ControlCenter.WPF.Helpers.XlReporterHelpers;
public record Request
{
}
public record RequestToken
    : Request
{
    /// <summary>
    /// No derived constructor sets this, so callers assign it after construction, for example with
    /// an object initializer; otherwise it stays null.
    /// </summary>
    public string? token { get; set; }

}

public record LoginRequest(string username, string password)
    : Request;

public record LogoutRequest(string token)
    : Request;

public record XLReportRequest(string template, string type, string screensize)
    : RequestToken;

public record SnippetRequest(string template)
    : RequestToken;

public record SnippetImageRequest(string template, string snippetName)
    : RequestToken;
