/*
 * Schedule record on IDtoBase with a name and a description.
 */
using System;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface ISchedule : IDtoBase
    {
        String Name { get; }
        String Description { get; }
    }
}
