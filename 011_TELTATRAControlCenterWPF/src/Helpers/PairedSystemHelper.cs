/*
 * Builds, for each hot-backup pair whose primary and secondary both have history enabled, a
 * timeline of which member was active, and answers whether a named system was Active or Standby at
 * a given time. RefreshSystems reads the configuration items, pairs them, and loads the event
 * times from both members' log databases. It turns those times into ranges kept in a concurrent
 * dictionary under both names. GetModeForSystemTime first lets TryRefreshSystems rebuild that data
 * once more than ten seconds have passed, then searches the ranges. The static constructor runs
 * one refresh on first use of the class.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.ControlCenter.WPF.Configuration;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Helpers;

public static class PairedSystemHelper
{
    /// <summary>
    /// Maps a system name to its pair's details; a primary and its secondary point to the same
    /// object, so a lookup by either name sees the same ranges.
    /// </summary>
    private static ConcurrentDictionary<string, PairedSystemDetails> _pairedSystems = new();
    private static long _lastRefresh = 0;
    private static long MinRefreshMs = (long)TimeSpan.FromSeconds(10).TotalMilliseconds;
    static PairedSystemHelper()
    {
        RefreshSystems();
    }
    private static void TryRefreshSystems()
    {
        // Refreshes only when more than 10,000 ms have passed. An early return in RefreshSystems
        // leaves _lastRefresh unchanged, so a missing configuration is retried on every call.
        if ((DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond) - _lastRefresh > MinRefreshMs)
        {
            RefreshSystems();
        }
    }

    private static void RefreshSystems()
    {
        var systems = ConfigurationViewModel.Instance?.Model?.ConfigurationItems;
        if (systems == null)
        {
            return;
        }
        // Secondaries are keyed by their PrimarySystem and everything else by its own name, so A
        // (primary) and B (secondary with PrimarySystem A) both fall into group A.
        foreach (var group in systems.GroupBy(x =>
        {
            if(x.HotBackupRelation == HotBackupRelation.Secondary)
            {
                return x.PrimarySystem;
            }
            else
            {
                return x.Name;
            }
        }))
        {
            // SingleOrDefault throws if a group holds more than one primary or more than one
            // secondary.
            ConfigurationItemEdit primary = group.SingleOrDefault(x => x.HotBackupRelation == HotBackupRelation.Primary);
            ConfigurationItemEdit secondary = group.SingleOrDefault(x => x.HotBackupRelation == HotBackupRelation.Secondary);
            if (primary != null && primary.HistoryEnabled && secondary != null && secondary.HistoryEnabled)
            {
                // An existing entry is reused, and only its TimeRanges is rebuilt.
                if (!_pairedSystems.TryGetValue(primary.Name, out PairedSystemDetails pairedSystemDetails))
                {
                    pairedSystemDetails = new PairedSystemDetails();
                    pairedSystemDetails.PrimarySystem = primary;
                    pairedSystemDetails.Secondary = secondary;
                    _pairedSystems[primary.Name] = pairedSystemDetails;
                    _pairedSystems[secondary.Name] = pairedSystemDetails;
                }
                using (LogViewerContext context = new LogViewerContext(primary.LogConnectionString))
                {
                    // Every event time of each log is loaded into memory, sorted ascending.
                    List<DateTime> primaryTimes = context.NotificationEvents.OrderBy(x => x.EventTime).Select(x => x.EventTime).ToList();
                    using (LogViewerContext secondaryContext = new LogViewerContext(secondary.LogConnectionString))
                    {
                        List<DateTime> secondaryTimes = secondaryContext.NotificationEvents.OrderBy(x => x.EventTime).Select(x => x.EventTime).ToList();
                        int p = 0;
                        int t = 0;
                        // Each tuple is (start, end, primary active).
                        List<(DateTime,DateTime,bool)> timeRanges = new List<(DateTime, DateTime, bool)>();
                        
                        var currentStartTime = (DateTime.MinValue, DateTime.MaxValue, true);
                        // With one log empty, the whole timeline is one range, active for the
                        // primary when it has events; with both empty the flag is false, so the
                        // secondary counts as active.
                        if (!(primaryTimes.Any() && secondaryTimes.Any()))
                        {
                            timeRanges.Add((DateTime.MinValue, DateTime.MaxValue, primaryTimes.Any()));
                        }
                        else
                        {
                            // Alternates between the logs. Each step skips the current side's
                            // events that are earlier than (for the primary, not later than) the
                            // other side's event, then closes the
                            // range at that other event. Primary events 1,2,5 and secondary events
                            // 3,4 give primary until 3, secondary until 5, then primary.
                            while (p < primaryTimes.Count - 1 || t < secondaryTimes.Count - 1)
                            {
                                if (currentStartTime.Item3)
                                {
                                    // Once t sits at the last secondary event, p runs on to the
                                    // last primary event regardless of time.
                                    for (; p < primaryTimes.Count - 1 && (primaryTimes[p] <= secondaryTimes[t] || t == (secondaryTimes.Count - 1)); p++) ;
                                    currentStartTime.Item2 = secondaryTimes[t];
                                    timeRanges.Add(currentStartTime);
                                    // The next range starts at the same instant, with the
                                    // secondary active.
                                    currentStartTime = (secondaryTimes[t], DateTime.MaxValue, false);
                                }
                                else
                                {
                                    while (t < secondaryTimes.Count - 1 && (secondaryTimes[t] < primaryTimes[p] || p == primaryTimes.Count - 1)) t++;
                                    // The loop above (strict <, unlike the primary's <=) stops t
                                    // at the first secondary event not earlier than
                                    // primaryTimes[p], or at the last one.
                                    currentStartTime.Item2 = primaryTimes[p];
                                    timeRanges.Add(currentStartTime);
                                    currentStartTime = (primaryTimes[p], DateTime.MaxValue, true);
                                }
                            }
                            // Both indices now sit at their last events. The other side's last
                            // event closes the current range only if it is later than that range's
                            // start; in the example the loop ends with a primary range from 5, and
                            // the secondary's last event 4 is not later, so that range stays open.
                            var lastOther = currentStartTime.Item3 ? secondaryTimes[t] : primaryTimes[p];
                            if (lastOther > currentStartTime.Item1)
                            {
                                currentStartTime.Item2 = lastOther;
                                timeRanges.Add(currentStartTime);
                                currentStartTime = (lastOther, DateTime.MaxValue, !currentStartTime.Item3);
                            }
                            timeRanges.Add(currentStartTime);
                        }
                        var lastItem = timeRanges[timeRanges.Count-1];
                        lastItem.Item2 = DateTime.MaxValue;
                        // Assigned to the shared details object, so both names see the new ranges.
                        pairedSystemDetails.TimeRanges = timeRanges;
                    }


                }
            }
            else
            {
                if (primary != null)
                {
                    _pairedSystems.TryRemove(primary.Name, out PairedSystemDetails _);
                }
                if (secondary != null)
                {
                    _pairedSystems.TryRemove(secondary.Name, out PairedSystemDetails _);
                }
            }
        }
        _lastRefresh = (DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond);
    }

    /// <summary>
    /// Unpaired names, and times no range covers, count as Active. Ranges are scanned in order with
    /// both ends inclusive, so an instant that closes one range and opens the next takes the
    /// earlier range's mode. The flag means primary active: it is read directly for the primary and
    /// inverted for the secondary, so a false range gives Standby for the primary and Active for
    /// the secondary.
    /// </summary>
    public static string GetModeForSystemTime(string systemName, DateTime dateTime)
    {
        TryRefreshSystems();
        if (!_pairedSystems.TryGetValue(systemName, out PairedSystemDetails pairedSystemDetails))
        {
            return ControlCenterStringResources.Label_Active;
        }
        foreach (var range in pairedSystemDetails.TimeRanges)
        {
            if(dateTime >= range.Item1 && dateTime <= range.Item2)
            {
                if(pairedSystemDetails.PrimarySystem.Name == systemName)
                {
                    return range.Item3 ? ControlCenterStringResources.Label_Active : ControlCenterStringResources.Label_Standby;
                }
                else
                {
                    return range.Item3 ? ControlCenterStringResources.Label_Standby : ControlCenterStringResources.Label_Active;
                }
            }
        }
        return ControlCenterStringResources.Label_Active;
    }
}
