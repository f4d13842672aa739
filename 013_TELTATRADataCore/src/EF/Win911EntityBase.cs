using System;

namespace TELTATRA.DataCore.EF
{
    /// <summary>
    /// Base of the entities DataLayer works on: keyed by a Guid Id (found by name in Delete and
    /// FetchById) and paged by CreatedDate.
    /// </summary>
    public abstract class Win911EntityBase
    {
        public Guid Id { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
