/*
 * Fetches template names, snippet names, snippet images and finished reports from an XLReporter
 * web service. Each public method finds a configuration item by name in the first stored
 * configuration and builds a base address ending in /xlrweb from the item's host and port. It then
 * creates a proxy from the factory and wraps the outcome in a GenericResult. Reports go through
 * the injected cache first. License errors are logged and then either turned into a localized
 * message or rethrown, depending on the method. Other exceptions are logged and returned as failed
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XLReporter;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using System.IO;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.ControlCenter.WPF.Helpers.XlReporterHelpers
{
    public class XlReportProvider : IXlReportProvider
    {
        private readonly IXlReporterProxyFactory _proxyFactory;
        private readonly IXlReportCache _reportsCache;
        private readonly BusinessCore.Interfaces.ILogger _logger;
        /// <summary>
        /// This repository is created here instead of being injected. Every lookup reads the
        /// configuration collection again through it.
        /// </summary>
        private readonly ConfigurationRepository _configRepository;

        public XlReportProvider(IXlReporterProxyFactory proxyFactory, IXlReportCache reportsCache, BusinessCore.Interfaces.ILogger logger)
        {
            _proxyFactory = proxyFactory;
            _reportsCache = reportsCache;
            _logger = logger;
            _configRepository = new ConfigurationRepository();
        }

        public async Task<GenericResult<List<string>>> GetTemplateNames(string configurationItemSystemName)
        {
            var r = GetBaseUri(configurationItemSystemName);
            if (!r.Succeeded)
                return new GenericResult<List<string>>(false, r.Error);

            try
            {
                var res = await _proxyFactory.Create(r.Result).GetTemplates();
                // Only each template's Name is kept, in the order the service returned them.
                return new GenericResult<List<string>>(res.data.Select(x => x.Name).ToList());
            }
            catch (XLReportApiLicenseException e)
            {
                _logger.Log(LogType.Error, 0, e.Message);
                return new GenericResult<List<string>>(false, ControlCenterStringResources.Error_XLRLicense);
            }
            catch(Exception ex)
            {
                var m = $"Error getting XLReporter report template names for host: {r.Result}";
                _logger.Log(LogType.Error, 0, $"{m}, Error: {ex}");
                // The resource text holds literal backslash-n sequences, which are replaced with
                // real line breaks for display. The ?. operator keeps a missing resource as null
                // instead of throwing.
                return new GenericResult<List<string>>(false, ControlCenterStringResources.Error_FetchingTemplates?.Replace("\\n", Environment.NewLine));
            }
        }

        public async Task<GenericResult<List<string>>> GetSnippetNames(string configurationItemSystemName, string relatedTemplate)
        {
            var r = GetBaseUri(configurationItemSystemName);
            if (!r.Succeeded)
                return new GenericResult<List<string>>(false, r.Error);

            try
            {
                var res = await _proxyFactory.Create(r.Result).GetSnippetNames(relatedTemplate);
                // Snippets expose a lowercase name member, while templates use Name.
                return new GenericResult<List<string>>(res.data.Select(x => x.name).ToList());
            }
            catch (XLReportApiLicenseException e)
            {
                _logger.Log(LogType.Error, 0, e.Message);
                return new GenericResult<List<string>>(false, ControlCenterStringResources.Error_XLRLicense);
            }
            catch (Exception ex)
            {
                var m = $"Error getting XLReporter report template names for host: {r.Result}";
                _logger.Log(LogType.Error, 0, $"{m}, Error: {ex}");
                return new GenericResult<List<string>>(false, ControlCenterStringResources.Error_FetchingSnippets?.Replace("\\n", Environment.NewLine));
            }
        }

        public async Task<GenericResult<byte[]>> GetSnippetImage(string configurationItemSystemName, string relatedTemplate, string snippetName)
        {
            var r = GetBaseUri(configurationItemSystemName);
            if (!r.Succeeded)
                return new GenericResult<byte[]>(false, r.Error);

            try
            {
                var res = await _proxyFactory.Create(r.Result).GetSnippetImage(relatedTemplate, snippetName);
                return new GenericResult<byte[]>(res.data);
            }
            catch (XLReportApiLicenseException e)
            {
                _logger.Log(LogType.Error, 0, e.Message);
                // Unlike the two name lookups, this method logs a license failure and then
                // rethrows it, so callers must catch XLReportApiLicenseException themselves.
                throw;
            }
            catch (Exception e)
            {
                var m = $"Error getting XLReporter report template names for host: {r.Result}";
                _logger.Log(LogType.Error, 0, $"{m}, Error: {e}");
                // Other failures return the logged message, with the host included, instead of a
                // localized text.
                return new GenericResult<byte[]>(false, m);
            }
        }

        public async Task<GenericResult<(XlReportFormatType, byte[])>> RequestReport(string configurationItemSystemName, string reportTemplateName)
        {
            // The item is looked up directly instead of through GetBaseUri(string) because the
            // report format also comes from it.
            var item = GetConfigurationItem(configurationItemSystemName);
            if (item == null) 
                return new GenericResult<(XlReportFormatType, byte[])>(false, $"Configuration item with name {configurationItemSystemName} not found");

            var r = GetBaseUri(item.XlReporterHost, item.XlReporterPort);
            if (!r.Succeeded) 
                return new GenericResult<(XlReportFormatType, byte[])>(false, r.Error);
            
            try
            {
                if (!_reportsCache.TryGetReport(r.Result, reportTemplateName, item.XlReportFormat, out var report))
                {
                    var reportResult = await _proxyFactory.Create(r.Result).GetReport(reportTemplateName, item.XlReportFormat);
                    report = reportResult.data;
                    // Only a successful fetch is cached. A fetch that throws never reaches this
                    // line.
                    _reportsCache.CacheReport(r.Result, reportTemplateName, report, item.XlReportFormat);
                }
                return new GenericResult<(XlReportFormatType, byte[])>((item.XlReportFormat, report));
            }
            catch (XLReportApiLicenseException e)
            {
                _logger.Log(LogType.Error, 0, e.Message);
                // Rethrown after logging, as in GetSnippetImage.
                throw;
            }
            catch (Exception e)
            {
                var m = $"Error getting XLReporter report for host: {r.Result}, template: {reportTemplateName}";
                _logger.Log(LogType.Error, 0, $"{m}, Error: {e}");
                return new GenericResult<(XlReportFormatType, byte[])>(false, m);
            }
        }

        /// <summary>
        /// Turns a configuration item name into its service address. It fails with a not-found
        /// message before the host and port are checked.
        /// </summary>
        private GenericResult<string> GetBaseUri(string configurationItemSystemName)
        {
            var item = GetConfigurationItem(configurationItemSystemName);
            if (item == null)
                return new GenericResult<string>(false, $"Configuration item with name {configurationItemSystemName} not found");

            return GetBaseUri(item.XlReporterHost, item.XlReporterPort);
        }

        private ConfigurationItemEdit GetConfigurationItem(string configurationItemSystemName)
        {
            var configs = _configRepository.GetAll();
            // Returns null when reading fails, when no configuration is stored, or when the first
            // configuration has no items. Only the first stored configuration is searched. The
            // first item whose Name matches exactly, with case counting, is returned.
            if (!configs.Succeeded || configs.Result.FirstOrDefault() == null || configs.Result.First().ConfigurationItems.Count==0)
                return null;

            var item = configs.Result.First().ConfigurationItems.FirstOrDefault(x => x.Name == configurationItemSystemName);
            return item;
        }

        private static GenericResult<string> GetBaseUri(string host, int port)
        {
            // Port 0 passes this check. Only negative ports and ports above 65535 are rejected.
            if (string.IsNullOrEmpty(host) || port < 0 || port > 65535)
                return new GenericResult<string>(false, "Invalid host name or port");

            if (host.StartsWith("http://") || host.StartsWith("https://"))
                return new GenericResult<string>($"{host}:{port}/xlrweb");

            return new GenericResult<string>($"http://{host}:{port}/xlrweb");
        }
    }
}
