/*
 * Base business object contract that joins CSLA's IBusinessObject, mobile serialization, busy
 * notification and async exception notification with IComparable, identity and version fields
 * matching IDtoBase, state flags and an asynchronous refresh that returns a GenericResult.
 */
using Csla;
using Csla.Core;
using Csla.Serialization.Mobile;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IWin911BusinessObject : IBusinessObject, IComparable, IMobileObject, INotifyBusy, INotifyUnhandledAsyncException
    {
        Guid Id { get; }
        DateTime CreatedDate { get; }
        DateTime LastModifiedDate { get; }
        int Version { get; }
        string DalFactoryType { get; }
        bool IsEmpty { get; }
        bool AllowEmptyId { get; }
        bool IsReadOnly { get; }
        bool IsValid { get; }
        bool IsEditable { get; }
        Task<GenericResult> RefreshAsync();
    }
}
