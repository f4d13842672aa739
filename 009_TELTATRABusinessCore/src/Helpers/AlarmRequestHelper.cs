using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.Helpers
{
  public static class AlarmRequestHelper
  {
    /// <summary>
    /// Filter out any Label from the list that is not within the Connection Label list.
    /// If the Request list is empty return the entire Connection Label list.
    /// If the Connection Label list is empty return the entire Request list.
    /// </summary>
    public static AlarmRequestFilterResult FilterRequestedLabels(IConnection connection, List<Guid> requestedLabels, out List<Guid> filteredRequest)
    {
      Logger.LogTrace(0, (int)LogEvent.GENERALMESSAGE);
      filteredRequest = new List<Guid>();

      if (requestedLabels == null)
      {
        requestedLabels = new List<Guid>();
      }

      if (connection?.Labels == null)
      {
        Logger.Log(LogType.Trace, 0, (int)LogEvent.GENERALMESSAGE, "Bad Connection object supplied");
        return AlarmRequestFilterResult.ConnectionIsInvalid;
      }

      try
      {
        var connectionLabels = string.Join(StringResources.Message_ListSeperator, connection.Labels);
        var requestLabels = string.Join(StringResources.Message_ListSeperator, requestedLabels);
        Logger.Log(LogType.Trace, 0, (int)LogEvent.GENERALMESSAGE, $"Connection Labels: [{connectionLabels}], Requested Labels: [{requestLabels}]");

        if (!requestedLabels.Any())
        {
          if (connection.Labels.Any())
          {
            // If the requested lables list is empty, return all labels in the connection's list.
            filteredRequest.AddRange(connection.Labels);
            Logger.Log(LogType.Trace, 0, (int)LogEvent.GENERALMESSAGE, string.Empty);
            return AlarmRequestFilterResult.Success;
          }
          else
          {
            return AlarmRequestFilterResult.RequestEmptyAndConnectionEmpty;
          }
        }

        if (!connection.Labels.Any())
        {
          if (requestedLabels.Any())
          {
            // If the connection has no labels then simply pass along the requested labels.
            filteredRequest.AddRange(requestedLabels);
            return AlarmRequestFilterResult.Success;
          }
          else
          {
            // This shouldn't actually get hit because the same check achieves the same results above.
            return AlarmRequestFilterResult.RequestEmptyAndConnectionEmpty;
          }
        }

        // Find the matching values and return only those.
        filteredRequest.AddRange(connection.Labels.Intersect(requestedLabels));

        if (!filteredRequest.Any())
        {
          // No matches were found so the final label list is empty.
          return AlarmRequestFilterResult.NoMatches;
        }
        else if (filteredRequest.Count < requestedLabels.Count)
        {
          // Partial match, some requested labels were filtered out.
          return AlarmRequestFilterResult.PartialMatch;
        }
        else
        {
          // All requested labels are in the connection labels.
          return AlarmRequestFilterResult.Success;
        }
      }
      catch (Exception ex)
      {
        Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException);
        return AlarmRequestFilterResult.NoMatches;
      }
      finally
      {
        Logger.Log(LogType.Trace, 0, (int)LogEvent.GENERALMESSAGE, "Allowed Labels: [{0}]", string.Join(", ", filteredRequest));
      }
    }

    /// <summary>
    /// Filter out any Label from the list that is not within the Connection Label list.
    /// If the Request list is empty return the entire Connection Label list.
    /// If the Connection Label list is empty return the entire Request list.
    /// </summary>
    public static AlarmRequestFilterResult FilterRequestedLabels(IConnection connection, Guid[] requestedLabels, out Guid[] allowedLabelIds)
    {
      if (connection?.Labels == null)
      {
        allowedLabelIds = Array.Empty<Guid>();
        Logger.Log(LogType.Trace, 0, (int)LogEvent.GENERALMESSAGE, "Bad Connection object supplied");
        return AlarmRequestFilterResult.ConnectionIsInvalid;
      }

      // ReSharper disable once PossibleNullReferenceException
      var requested = requestedLabels ?? Array.Empty<Guid>();

      var connectionHasLabels = connection.Labels.Any();
      var requestListHasLabels = requested.Any();

      allowedLabelIds = connectionHasLabels ^ requestListHasLabels
        ? connection.Labels.Union(requested).ToArray()
        : connection.Labels.Intersect(requested).ToArray();

      if (connectionHasLabels && !allowedLabelIds.Any())
      {
        return AlarmRequestFilterResult.NoMatches;
      }

      if (connectionHasLabels)
      {
        return allowedLabelIds.Length < requested.Length
          ? AlarmRequestFilterResult.PartialMatch
          : AlarmRequestFilterResult.Success;
      }

      if (!requestListHasLabels)
      {
        return AlarmRequestFilterResult.RequestEmptyAndConnectionEmpty;
      }

      return AlarmRequestFilterResult.Success;
    }
  }
}
