using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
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
    public string TypeToAdd { get; set; }
    public GatewayCollectionSelector CollectionSelector { get; }

    public GatewayCollectionEditor()
      : this(new GatewayCollectionSelector())
    {
      HasCopyButton = false;
    }

    public GatewayCollectionEditor(GatewayCollectionSelector selector)
      : base(selector)
    {
      CollectionSelector = selector;
    }

    public override async Task DeleteButtonClick(object sender, RoutedEventArgs args)
    {
      if (_isMultiDeleteMode)
      {
        DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, NavigationStringResources.Message_MultiDeleteIsNotSupportedInThisWorkspace, DialogStyle.Warning, (EventHandler<WindowClosedEventArgs>)null);
      }
      else
      {
        IWin911BusinessObject selectedItem = CollectionSelector.GetSelectedItem();
        string moduleType1 = ObjectViewModel?.Type;
        string moduleType2;
        if (moduleType1 == null)
          moduleType2 = selectedItem is IGatewayView gatewayView ? gatewayView.Type : (string)null;
        else
          moduleType2 = moduleType1;
        string type1 = moduleType2;
        IGatewayManagement managerByType = GetManager(type1);
        if (selectedItem == null || managerByType == null)
          return;
        DeletionBusyIndicator.IsBusy = true;
        GenericResult result = await managerByType.Editor.PerformDelete(selectedItem);
        if (result.Succeeded)
          await CollectionSelector.RefreshCollection();
        DeletionBusyIndicator.IsBusy = false;
      }
    }

    protected override async Task PerformAddNew()
    {
      List<ModuleType> modules = CollectionSelector.CollectionViewModel.GatewayManagers.Select<Lazy<IGatewayManagement, GatewayManagementExportAttribute>, ModuleType>((Func<Lazy<IGatewayManagement, GatewayManagementExportAttribute>, ModuleType>)(m => new ModuleType()
      {
        Name = m.Metadata.ModuleType,
        Type = m.Metadata.ModuleType,
        CanCreate = this.CheckCollectionLimit(m.Metadata.ModuleType)
      })).OrderBy<ModuleType, string>((Func<ModuleType, string>)(x => x.Name)).ToList<ModuleType>();
      if (!modules.Any<ModuleType>())
      {
        DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, NavigationStringResources.Message_UnabelToFindAvailableGatewayTypes, DialogStyle.Warning, (EventHandler<WindowClosedEventArgs>)null);
        return;
      }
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
      if (!Navigation.ShowDialog(NavigationStringResources.Label_NewGateway, (UserControl)typeSelector, false, true, true))
        return;
      TypeToAdd = typeSelector.SelectedModuleType;
      await base.PerformAddNew();
    }

    private bool CheckCollectionLimit(string metadataModuleType)
    {
      int count = CollectionSelector.CollectionViewModel.Model.Where<IGatewayView>((Func<IGatewayView, bool>)(g => ((IModuleType)g).Type.Equals(metadataModuleType, StringComparison.OrdinalIgnoreCase))).Count<IGatewayView>();
      Lazy<IGatewayManagement, GatewayManagementExportAttribute> gatewayManagement = CollectionSelector.CollectionViewModel.GatewayManagers.FirstOrDefault<Lazy<IGatewayManagement, GatewayManagementExportAttribute>>((Func<Lazy<IGatewayManagement, GatewayManagementExportAttribute>, bool>)(g => g.Metadata.ModuleType == metadataModuleType));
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
      string str = selected != null ? (selected is IGatewayView gatewayView ? gatewayView.Type : (string)null) : TypeToAdd;
      return this.GetManager(str)?.Editor.CreateViewModel(selected, model);
    }

    private IGatewayManagement GetManager(string type)
    {
      if (string.IsNullOrWhiteSpace(type))
      {
        DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, NavigationStringResources.Message_UnableToDetermineGatewayType, DialogStyle.Warning, (EventHandler<WindowClosedEventArgs>)null);
        return (IGatewayManagement)null;
      }
      Lazy<IGatewayManagement, GatewayManagementExportAttribute> gatewayManagement = CollectionSelector.CollectionViewModel.GatewayManagers.FirstOrDefault<Lazy<IGatewayManagement, GatewayManagementExportAttribute>>((Func<Lazy<IGatewayManagement, GatewayManagementExportAttribute>, bool>)(m => m.Metadata.ModuleType == type));
      if (gatewayManagement != null)
        return gatewayManagement.Value;
      DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, String.Format(NavigationStringResources.Message_UnableToFindAGatewayManagerFor, type), DialogStyle.Error, (EventHandler<WindowClosedEventArgs>)null);
      return (IGatewayManagement)null;
    }
  }
}
