/*
 * The base view model contracts. The non-generic one has state flags, switches for broken-rule
 * tracking, a save, and events for a loaded model and saved content. The generic one adds a typed
 * model, refreshes and composition.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Csla.Core;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IWin911ViewModel : INotifyPropertyChanged
    {
        event EventHandler<EventArgs> ModelLoaded;
        event EventHandler<SavedEventArgs> ContentSaved;
        object Model { get; }
        bool IsBusy { get; }
        bool IsDirty { get; }
        bool IsNew { get; }
        bool IsVersion3 { get; }
        bool HasChanges { get; }
        bool CanCancel { get; }
        IChildDisplayProvider Navigation { get; set; }
        bool IsUiNotifiedForBrokenRulesChanges { get; set; }
        bool IsModelBrokenRulesTracked { get; set; }
        /// <summary>
        /// replaceModel is true unless the caller passes false.
        /// </summary>
        Task<GenericResult> SaveModelAsync(bool replaceModel = true);
    }

    public interface IWin911ViewModel<T> : IWin911ViewModel
    {
        /// <summary>
        /// The new keyword hides the object-typed Model, so callers that hold the generic interface
        /// get a T.
        /// </summary>
        new T Model { get; }
        Task<GenericResult> RefreshVM();
        Task<GenericResult> RefreshVM(T model);
        void ExecuteComposition();
    }
}
