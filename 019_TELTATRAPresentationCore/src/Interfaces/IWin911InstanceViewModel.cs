/*
 * The view model of one object, keyed by Guid: it can delete its model, refresh by id, and
 * initialize from another view model of the same type.
 */
using System;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IWin911InstanceViewModel<TViewModel, TObject> : IWin911ViewModel<TObject>
    {
        event EventHandler ModelChanged;
        Guid Id { get; }
        Task<GenericResult> DeleteModelAsync();
        Task<GenericResult> RefreshVM(Guid id);
        Task InitializeFromCopy(TViewModel originalViewModel);
    }
}
