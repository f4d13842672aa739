/*
 * Read-only view of a tactic; CalloutList still exposes the concrete List<CalloutDto>, so callers
 * can change its contents.
 */
using System;
using System.Collections.Generic;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.Dispatcher.Contracts.NotificationSettings
{
    public interface IBasicTacticDto : IDtoBase
    {
        string Name { get; }
        string Description { get; }
        int Repeats { get; }
        TimeSpan InitialDelay { get; }
        TimeSpan RepeatDelay { get; }
        List<CalloutDto> CalloutList { get; }
    }
}
