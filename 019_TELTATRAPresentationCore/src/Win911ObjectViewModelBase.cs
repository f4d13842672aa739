/*
 * Extends the instance view model with a display name read by reflection from listed model string
 * properties, a delete permission and one informational message for immutable objects. Change
 * notifications are chained so that a CanSave change also refreshes DisplayName, whose trailing
 * asterisk tracks the model's dirty state.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Csla;
using TELTATRA.BusinessCore.Exceptions;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.PresentationCore.Licensing;
using Csla.Rules;
using System.Linq;
using System.Resources;
using TELTATRA.BusinessCore;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore;

public abstract class Win911ObjectViewModelBase<TViewModel, TObject, TLicense> : Win911InstanceViewModelBase<
		TViewModel, TObject>
	where TViewModel : IWin911ViewModel<TObject>
	where TObject : IWin911BusinessBase
	where TLicense : LicenseViewBase<TLicense>
{
	/// <summary>
	/// Holds one message with the localized immutable-object text; its Severity is fixed at
	/// Information.
	/// </summary>
	private readonly ObservableCollection<InfoMessage> _immutableObjectMessage = new ObservableCollection<InfoMessage>
	{
		new InfoMessage{ Description = StringResources.Message_ObjectImmutable},
	};
	public ObservableCollection<InfoMessage> ImmutableObjectMessage => _immutableObjectMessage;

	public bool ShowImmutableObjectError { get; set; } = true;

	public abstract LicenseInfoBase<TLicense> ModuleLicenseInfo { get; }

	/// <summary>
	/// Deleting needs a loaded model, the base permission, an editable model via CanEdit, and no
	/// associations; HasAssociations is false unless overridden.
	/// </summary>
	public bool CanDelete =>
		Model != null && base.CanDelete && CanEdit && !HasAssociations;

	protected virtual bool HasAssociations => false;

	protected Collection<string> _displayNameProperties = new Collection<string>
	{
		"Name",
	};

	public override string DisplayName
	{
		get => ConstructDisplayName();
		protected set => base.DisplayName = value;
	}

	protected virtual string ConstructDisplayName()
	{
		if (Model == null) return StringResources.Message_Loading;

		var collection = new Collection<string>();

		// Each listed name must be a property on the model's runtime type, since GetProperty
		// returns null otherwise and GetValue then throws; null or empty values are skipped.
		foreach (var p in _displayNameProperties)
			if (Model.GetType().GetProperty(p).GetValue(Model) is string s && !string.IsNullOrEmpty(s))
				collection.Add(s);

		var result = string.Join(" ", collection);

		// With "Name" listed and set to "Pump A", a model with unsaved changes shows "Pump A*".
		return Model.IsDirty ? result + "*" : result;
	}


	protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
	{
		base.OnPropertyChanged(propertyName);
		// The base raises CanSave when IsDirty or IsBusy changes, so this keeps the dirty asterisk
		// current.
		if ("CanSave" == propertyName) base.OnPropertyChanged(nameof(DisplayName));
	}

	/// <summary>
	/// Re-announces properties that depend on model state so bindings read them again.
	/// </summary>
	protected virtual void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		OnPropertyChanged(nameof(CanEdit));
		OnPropertyChanged(nameof(CanDelete));
		OnPropertyChanged("IsModelBusy");
		OnPropertyChanged(nameof(CanSave));
	}

	protected Win911ObjectViewModelBase()
	{
	}

	private void DisplayNamePropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		// Only properties listed for the display name trigger a DisplayName refresh.
		if (_displayNameProperties.Contains(e.PropertyName)) OnPropertyChanged(nameof(DisplayName));
	}

	public class InfoMessage
	{
		public RuleSeverity Severity => RuleSeverity.Information;
		public string Description { get; set; }
	}
}
