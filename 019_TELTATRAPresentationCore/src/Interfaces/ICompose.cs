using System;
using System.Collections.Generic;

namespace TELTATRA.PresentationCore.Interfaces
{
    /// <summary>
    /// The composition host: composes parts and hands out the exports it holds.
    /// </summary>
    public interface ICompose
    {
        void ComposeParts(params object[] attributedParts);
        IEnumerable<Lazy<T, TMetadata>> GetLazyExports<T, TMetadata>();
        IEnumerable<T> GetTransientExports<T>();
    }
}
