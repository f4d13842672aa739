/*
 * Edits the gateway collection, which holds several module types, by sending each delete, each add
 * and each view-model creation to the gateway manager whose metadata module type matches the
 * gateway's type. Adding first builds a list with one entry per exported manager and marks whether
 * each type is still under its collection limit. It then shows a type chooser, stores the choice
 * in TypeToAdd and hands off to the base add. CreateViewModel reads TypeToAdd only when no record
 * is selected, so the two methods share that state. A failed manager lookup shows a warning or
 * error dialog and yields null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.PresentationCore.Attributes;
using TELTATRA.PresentationCore.Controls;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.StringResourceCore.Resources;
using TELTATRA.PresentationCore.Controls.ModuleTypeSelector;
using static TELTATRA.PresentationCore.Controls.ModuleTypeSelector.ModuleTypeSelector;

namespace TELTATRA.Navigation.UI.WPF.GatewaysContainer
{
  public class GatewayCollectionEditor : LeftCollectionEditor<IGatewayEditViewModel, IGatewayEdit, IGatewayEditCollection, LicenseView>
  {
    /// <summary>
    /// Set only after the type chooser is confirmed, and it keeps its value after the add finishes.
    /// </summary>
    public string TypeToAdd { get; set; }
    public GatewayCollectionSelector CollectionSelector { get; }

    public GatewayCollectionEditor()
      : this(new GatewayCollectionSelector())
    {
      // Only the parameterless constructor turns off the copy button; the constructor that takes a
      // selector leaves it as the base sets it.
      HasCopyButton = false;
    }

    public GatewayCollectionEditor(GatewayCollectionSelector selector)
      : base(selector)
    {
      CollectionSelector = selector;
    }

    public override async Task DeleteButtonClick(object sender, RoutedEventArgs args)
    {
      // Deleting several records at once is refused with a warning, and nothing is deleted.
      if (_isMultiDeleteMode)
      {
        DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, NavigationStringResources.Message_MultiDeleteIsNotSupportedInThisWorkspace, DialogStyle.Warning);
      }
      else
      {
        IWin911BusinessObject selectedItem = CollectionSelector.GetSelectedItem();
        // The open view model's type wins; the selected row's type is the fallback. A blank result
        // makes GetManager show its own dialog and return null.
        string selectedType = ObjectViewModel?.Type ?? (selectedItem as IGatewayView)?.Type;
        IGatewayManagement managerByType = GetManager(selectedType);
        if (selectedItem == null || managerByType == null)
          return;
        // The busy indicator covers both the delete and the refresh, and the list is reloaded only
        // when the delete succeeded.
        DeletionBusyIndicator.IsBusy = true;
        GenericResult result = await managerByType.Editor.PerformDelete(selectedItem);
        if (result.Succeeded)
          await CollectionSelector.RefreshCollection();
        DeletionBusyIndicator.IsBusy = false;
      }
    }

    protected override async Task PerformAddNew()
    {
      // The entries are sorted by the raw module type before any display name is localized, so
      // localizing does not change their order.
      List<ModuleType> modules = CollectionSelector.CollectionViewModel.GatewayManagers.Select(m => new ModuleType()
      {
        Name = m.Metadata.ModuleType,
        Type = m.Metadata.ModuleType,
        CanCreate = CheckCollectionLimit(m.Metadata.ModuleType)
      }).OrderBy(x => x.Name).ToList();
      if (!modules.Any())
      {
        DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, NavigationStringResources.Message_UnabelToFindAvailableGatewayTypes, DialogStyle.Warning);
        return;
      }
      // Known types get localized display names, compared case-insensitively in the current
      // culture. Type keeps the raw value, so the chosen entry still maps back to its manager, and
      // unknown names are shown as they are.
      for (int i = 0; i < modules.Count; i++)
      {
        if (modules[i].Name.Equals("EMAIL", StringComparison.CurrentCultureIgnoreCase))
          modules[i].Name = NavigationStringResources.Label_Email;
        if (modules[i].Name.Equals("SMS", StringComparison.CurrentCultureIgnoreCase))
          modules[i].Name = NavigationStringResources.Label_SMS;
        if (modules[i].Name.Equals("Mobile", StringComparison.CurrentCultureIgnoreCase))
          modules[i].Name = NavigationStringResources.Label_Mobile;
        if (modules[i].Name.Equals("Voice", StringComparison.CurrentCultureIgnoreCase))
          modules[i].Name = NavigationStringResources.Label_Voice;
      }
      ModuleTypeSelector typeSelector = new ModuleTypeSelector()
      {
        SelectionMessage = NavigationStringResources.Message_SelectTheGatewayTypeToCreate,
        Modules = modules
      };
      // If the chooser is cancelled, TypeToAdd is left as it was and nothing is added.
      if (!Navigation.ShowDialog(NavigationStringResources.Label_NewGateway, typeSelector))
        return;
      TypeToAdd = typeSelector.SelectedModuleType;
      await base.PerformAddNew();
    }

    /// <summary>
    /// Gateways are counted case-insensitively, but the manager is matched by exact string
    /// equality. A limit of -1 means no limit. For example, with a limit of 1 and one existing
    /// gateway, 1 &gt; 1 is false, so the type cannot be created. A type with no manager is never
    /// creatable.
    /// </summary>
    private bool CheckCollectionLimit(string metadataModuleType)
    {
      int count = CollectionSelector.CollectionViewModel.Model.Count(g => g.Type.Equals(metadataModuleType, StringComparison.OrdinalIgnoreCase));
      Lazy<IGatewayManagement, GatewayManagementExportAttribute> gatewayManagement = CollectionSelector.CollectionViewModel.GatewayManagers.FirstOrDefault(g => g.Metadata.ModuleType == metadataModuleType);
      if (gatewayManagement != null)
      {
        int collectionLimit = gatewayManagement.Value.Editor.CollectionLimit;
        if (collectionLimit == -1 || collectionLimit > count)
          return true;
      }
      return false;
    }

    protected override IGatewayEditViewModel CreateViewModel(
      IWin911BusinessObject selected,
      IGatewayEdit model = null)
    {
      // An existing record uses its own type. If the record is not an IGatewayView, the type is
      // null, GetManager warns, and the result is a null view model.
      string type = selected != null ? (selected as IGatewayView)?.Type : TypeToAdd;
      return GetManager(type)?.Editor.CreateViewModel(selected, model);
    }

    /// <summary>
    /// A blank type gives a warning. A type with no manager whose ModuleType is exactly equal gives
    /// an error that names the type. Reading Value creates the lazily exported manager on first
    /// use.
    /// </summary>
    private IGatewayManagement GetManager(string type)
    {
      if (string.IsNullOrWhiteSpace(type))
      {
        DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, NavigationStringResources.Message_UnableToDetermineGatewayType, DialogStyle.Warning);
        return null;
      }
      Lazy<IGatewayManagement, GatewayManagementExportAttribute> gatewayManagement = CollectionSelector.CollectionViewModel.GatewayManagers.FirstOrDefault(m => m.Metadata.ModuleType == type);
      if (gatewayManagement != null)
        return gatewayManagement.Value;
      DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, String.Format(NavigationStringResources.Message_UnableToFindAGatewayManagerFor, type), DialogStyle.Error);
      return null;
    }
  }
}
