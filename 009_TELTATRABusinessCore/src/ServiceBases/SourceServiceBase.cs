/*
 * Keeps two in-memory lists, alarm subscriptions and items, in a private memory cache with a
 * 30-minute sliding expiry. The merge methods let derived sources replace entries that share an
 * Id. When an entry has expired, the property getters store a new empty list, so callers always
 * get a list, but the expired contents are gone. Static lock objects and last-update timestamps
 * are shared by all subclasses so callers can coordinate refreshes; the merge methods take no lock
 * themselves.
 */
using System.Collections.ObjectModel;
using Microsoft.Extensions.Caching.Memory;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.BusinessCore.ServiceBases;

public abstract class SourceServiceBase
{
    private const string itemDtosCacheKey = "itemDtos", alarmDtosCacheKey = "alarmDtos";
    /// <summary>
    /// One cache per instance, so two subclass instances never see each other's lists even though
    /// they share the static locks and timestamps.
    /// </summary>
    private MemoryCache memoryCache = new MemoryCache(new MemoryCacheOptions());
    /// <summary>
    /// Each read through the properties resets the timer, so a list expires only after 30 minutes
    /// with no access.
    /// </summary>
    private MemoryCacheEntryOptions cachePolicy = new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromMinutes(30));

    protected Collection<GeneralAlarmSubscriptionDto> GeneralAlarmSubscriptionDtosCache
    {
        get
        {
            if (memoryCache.Get(alarmDtosCacheKey) is not Collection<GeneralAlarmSubscriptionDto> member)
            {
                member = new Collection<GeneralAlarmSubscriptionDto>();
                memoryCache.Set(alarmDtosCacheKey, member, cachePolicy);
            }

            return member;
        }
    }

    protected Collection<GeneralItemDto> GeneralItemDtosCache
    {
        get
        {
            if (memoryCache.Get(itemDtosCacheKey) is not Collection<GeneralItemDto> member)
            {
                member = new Collection<GeneralItemDto>();
                memoryCache.Set(itemDtosCacheKey, member, cachePolicy);
            }

            return member;
        }
    }

    protected void AddOrUpdateAlarmDtosCache(Collection<GeneralAlarmSubscriptionDto> alarmDtos)
    {
        if (GeneralAlarmSubscriptionDtosCache.Count > 0)
        {
            var ids = alarmDtos.Select(a => a.Id);
            // Matches are copied to a list before removal, because removing while enumerating the
            // collection would throw. Example: cached Ids {1,2} and incoming {2,3} leave {1}, then
            // 2 and 3 are appended.
            var oldAlarmDtos = GeneralAlarmSubscriptionDtosCache.Where(a => ids.Any(id => id == a.Id)).ToList();
            foreach (var alarmDto in oldAlarmDtos)
            {
                GeneralAlarmSubscriptionDtosCache.Remove(alarmDto);
            }
        }

        // Incoming entries are appended in order; duplicate Ids within the incoming list are all
        // kept.
        foreach (var ad in alarmDtos)
        {
            GeneralAlarmSubscriptionDtosCache.Add(ad);
        }
    }

    protected void AddOrUpdateItemDtosCache(Collection<GeneralItemDto> itemDtos)
    {
        if (GeneralItemDtosCache.Count > 0)
        {
            var ids = itemDtos.Select(a => a.Id);
            // Same merge as for alarm subscriptions, applied to the item list.
            var oldItemDtos = GeneralItemDtosCache.Where(a => ids.Any(id => id == a.Id)).ToList();
            foreach (var alarmDto in oldItemDtos)
            {
                GeneralItemDtosCache.Remove(alarmDto);
            }
        }

        foreach (var ad in itemDtos)
        {
            GeneralItemDtosCache.Add(ad);
        }
    }

    /// <summary>
    /// Static, so one lock is shared across every subclass and instance of this base.
    /// </summary>
    protected static readonly object alarmDtoCacheLockObj = new();
    protected static readonly object itemDtoCacheLockObj = new();

    protected static DateTime? AlarmDtosLastUpdate = null;
    protected static DateTime? ItemDtosLastUpdate = null;
}
