using System;

namespace TELTATRA.DataCore.EF
{
    /// <summary>
    /// An entity that belongs to a parent entity; DataLayer pages children by ParentId.
    /// </summary>
    public abstract class Win911ChildEntityBase : Win911EntityBase
    {
        public Guid ParentId { get; set; }
    }
}
