/*
 * Declares the contracts for getting XLReporter templates, snippets and reports. A proxy, which
 * XlReporterProxy implements, makes the web calls for one host. A factory creates proxies from a
 * base URI and has a LogoutProxies call. A cache keeps rendered reports by host, template and
 * format, and a provider answers by configuration item system name. The XLReporter records give
 * the shapes the API's JSON answers are read into.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using XLReporter;

namespace TELTATRA.ControlCenter.WPF.Helpers.XlReporterHelpers
{
    /// <summary>
    /// A signed-in session with one XLReporter web API.
    /// </summary>
    public interface IXlReporterProxy
    {
        Task<DataResponse<List<Template>>> GetTemplates();
        Task<DataResponse<List<Snippet>>> GetSnippetNames(string template);
        Task<DataResponse<byte[]>> GetSnippetImage(string template, string snippetName);
        Task<DataResponse<byte[]>> GetReport(string template, XlReportFormatType reportFormat);
        Task Logout();
    }

    public interface IXlReporterProxyFactory
    {
        IXlReporterProxy Create(string baseUri);
        Task LogoutProxies();
    }

    public interface IXlReportCache
    {
        bool TryGetReport(string host, string template, XlReportFormatType reportFormat, out byte[] report);
        void CacheReport(string host, string template, byte[] report, XlReportFormatType reportFormat);
    }

    public interface IXlReportProvider
    {
        Task<TELTATRA.BusinessCore.MessageData.GenericResult<List<string>>> GetTemplateNames(string configurationItemSystemName);
        Task<TELTATRA.BusinessCore.MessageData.GenericResult<List<string>>> GetSnippetNames(string configurationItemSystemName, string relatedTemplate);
        Task<TELTATRA.BusinessCore.MessageData.GenericResult<byte[]>> GetSnippetImage(string configurationItemSystemName, string relatedTemplate, string snippetName);
        /// <summary>
        /// The format comes back with the bytes, so the caller knows whether it got a PDF or HTML.
        /// </summary>
        Task<TELTATRA.BusinessCore.MessageData.GenericResult<(XlReportFormatType, byte[])>> RequestReport(string configurationItemSystemName, string reportTemplateName);
    }
}

namespace XLReporter
{
    /// <summary>
    /// The XLReporter web API's answer: its payload is in data.
    /// </summary>
    public record DataResponse<T>(T data);

    /// <summary>
    /// XlReporterProxy reads these with default System.Text.Json options, which match JSON keys
    /// case-sensitively; that is why Name and name differ here.
    /// </summary>
    public record Template(string Name);

    public record Snippet(string name);
}
