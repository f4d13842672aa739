using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Csla;
using Csla.Core;
using Csla.Rules;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.ViewModels;

namespace TELTATRA.PresentationCore;

public abstract class Win911InstanceViewModelBase<TViewModel, TObject> : Win911ViewModel<TViewModel, TObject>,
	IWin911InstanceViewModel<TViewModel, TObject> where TViewModel : IWin911ViewModel<TObject>
	where TObject : IWin911BusinessObject
{
	private ReadOnlyCollection<ButtonCommand> _buttonCommands;

	public TObject SavedModel { get; private set; }

	public override bool CanSave
	{
		get => base.CanSave && Model is not BusinessBase { IsBusy: true }
		                    && IsDirty && !IsBusy && Model.IsEditable;
		protected set => base.CanSave = value;
	}

	/// <summary>
	///     De fabrieksobject heeft volgende logica:
	///     canEdit heeft als objectrecht WR.
	///     canEditObject wordt bepaald door AccessLevel object WR of admin
	///     Voor het bepalen bewerkbaarheid van het object is een aparte CanEdit ingevoerd want de CanEditObject    wordt tijdens het bewerken overschreven door IsBusy.
	///     BewerkObject beinvloedt alle tabbladen, BewerkStatus gebeurt tabbladafhankelijk en is daarom niet in de overstijgende class ingevoerd
	/// </summary>
	public override bool CanEditObject
	{
		get => base.CanEditObject && CanEdit;
		protected set => base.CanEditObject = value;
	}

	public virtual bool CanEdit => Model != null && Model.IsEditable;

	/// <summary>
	///     Gets or sets the button commands.
	/// </summary>
	/// <value>The button commands.</value>
	public ReadOnlyCollection<ButtonCommand> ButtonCommands
	{
		get => _buttonCommands;
		set => SetProperty(ref _buttonCommands, value);
	}

	TObject IWin911ViewModel<TObject>.Model => Model;
	bool IWin911ViewModel.IsBusy => IsBusy;

	protected override void OnPropertyChanged(string propertyName = "")
	{
		base.OnPropertyChanged(propertyName);

		if (propertyName == "IsDirty" || propertyName == "IsBusy") OnPropertyChanged(nameof(CanSave));
	}

	public override async Task<GenericResult> RefreshVM()
	{
		if (Model == null || Model is BusinessBase { IsNew: true })
			return await Run.Safe(() => RefreshAsync<TObject>(async () => await DataPortal.CreateAsync<TObject>()));

		return await RefreshVM(Model.Id);
	}

	public virtual async Task<GenericResult> RefreshVM(Guid id)
	{
		return await Run.Safe(() => RefreshAsync<TObject>(async () => await DataPortal.FetchAsync<TObject>(id)));
	}

	public virtual Task<GenericResult<List<Guid>>> GetUtilizerCollectionAsync(List<Guid> idsGuids)
	{
		return Task.FromResult(new GenericResult<List<Guid>>(new List<Guid>()));
	}

	protected override async Task ExecuteSaveAsync(bool replaceModel = true)
	{
		if (replaceModel)
			await base.ExecuteSaveAsync(true);
		else
			await DirectSaveModel();
	}

	protected virtual async Task DirectSaveModel()
	{
		var savable = Model as ISavable;

		IsBusy = true;

		try
		{
			SavedModel = (TObject)await savable.SaveAsync();

			IsBusy = false;
		}
		finally
		{
			if (IsBusy) IsBusy = false;
		}
	}

	public virtual Task InitializeFromCopy(TViewModel originalViewModel)
	{
		return Task.CompletedTask;
	}
}
