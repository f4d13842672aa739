/*
 * Abstract base that requires every DTO to expose an identity, creation and modification
 * timestamps, and a version number.
 */
using System;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DTOs
{
    public abstract class DtoBase : IDtoBase
    {
        #region Properties

        public abstract Guid Id { get; set; }

        public abstract DateTime CreatedDate { get; set; }

        public abstract DateTime LastModifiedDate { get; set; }

        public abstract int Version { get; set; }

        #endregion
    }
}
