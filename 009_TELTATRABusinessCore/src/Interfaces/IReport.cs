/*
 * Report record on IDtoBase with a name, an integer number and a description.
 */
using System;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IReport : IDtoBase
    {
        String Name { get; }
        Int32 Number { get; }
        String Description { get; }
    }
}
