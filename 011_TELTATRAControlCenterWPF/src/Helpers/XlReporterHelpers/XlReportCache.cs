/*
 * Keeps generated report bytes in an in-memory cache under a key of host, template and format
 * joined by underscores, so host srv and template daily give a key starting srv_daily_. An entry
 * expires after one minute without being read or written, and caching the same key again replaces
 * it.
 */
using System;
using Microsoft.Extensions.Caching.Memory;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.Helpers.XlReporterHelpers;

public class XlReportCache : IXlReportCache
{
    private MemoryCache _memoryCache = new MemoryCache(new MemoryCacheOptions());
    private MemoryCacheEntryOptions _cachePolicy = new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromMinutes(1));

    public bool TryGetReport(string host, string template, XlReportFormatType reportFormat, out byte[] report)
    {
        return _memoryCache.TryGetValue(GetCacheKey(host, template, reportFormat), out report);
    }

    public void CacheReport(string host, string template, byte[] report, XlReportFormatType reportFormat)
    {
        _memoryCache.Set(GetCacheKey(host, template, reportFormat), report, _cachePolicy);
    }

    private string GetCacheKey(string host, string template, XlReportFormatType reportFormat)
    {
        return $"{host}_{template}_{reportFormat}";
    }
}
