/*
 * Lets the user add roles to an IRoleEditControl through a modal picker built on RoleEditTemplate.
 * ShowRoleWindow fetches every role through the CSLA data portal and offers only those whose Id
 * the view model lacks. It then opens the one dialog built in the constructor, with the view model
 * as its DataContext. While the dialog is open, SelectionChanged keeps _addedRoles in step with
 * the ticked rows, and on an OK result the Closed handler passes each of those roles to the view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.PresentationCore.Layouts.Elements;
using TELTATRA.PresentationCore.ViewModels;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Controls.Roles;

public class RoleControl<TRoleView, TCollectionViewModel, TViewCollection> : RoleEditTemplate
    where TRoleView : class, IRole
    where TCollectionViewModel : Win911CollectionViewModelBase<TCollectionViewModel, TViewCollection>, new()
    where TViewCollection : IWin911BusinessObjectCollection, IEnumerable<TRoleView>
{
    private readonly RoleCollectionSelector<TRoleView, TCollectionViewModel, TViewCollection> _selector = new RoleCollectionSelector<TRoleView, TCollectionViewModel, TViewCollection>();
    /// <summary>
    /// Holds the roles picked in the current dialog session and is shared by the SelectionChanged
    /// and Closed handlers; a role is added only when absent, so each is passed on once.
    /// </summary>
    private readonly Collection<TRoleView> _addedRoles = new Collection<TRoleView>();

    private EditorDialog? _browseWindow;

    public RoleControl()
    {
        PopulateBrowseWindow();
    }

    private void PopulateBrowseWindow()
    {
        _browseWindow = new EditorDialog
        {
            Header = StringResources.Label_SelectRoles,
            Content = new ChildDialog(_selector),
            Height = 600,
            Width = 500
        };

        _browseWindow.Closed += delegate(object _, WindowClosedEventArgs e)
        {
            if (true == e.DialogResult)
            {
                foreach (var role in _addedRoles)
                {
                    AddRole(role);
                }
            }
        };

        _selector.SelectionChanged += delegate(object _, SelectionChangeEventArgs e)
        {
            // The `as` cast turns an item that is not a TRoleView into null, and AddRole skips
            // such entries.
            foreach (var role in e.AddedItems.Select((item) => item as TRoleView).Where((role) => _addedRoles.Contains(role) == false))
            {
                _addedRoles.Add(role);
            }

            foreach (var role in e.RemovedItems.Select((item) => item as TRoleView))
            {
                _addedRoles.Remove(role);
            }
        };
    }

    private void AddRole(TRoleView? role)
    {
        if (role != null)
        {
            (_browseWindow?.DataContext as IRoleEditControl)?.AddRole(role);
        }
    }

    public async void ShowRoleWindow(IRoleEditControl? vm)
    {
        if (vm == null)
        {
            return;
        }

        TViewCollection? roleCollection = default;

        try
        {
            roleCollection = await Csla.DataPortal.FetchAsync<TViewCollection>();
        }
        catch (Exception e)
        {
            Logger.LogException(e);
            return;
        }

        // Drops picks from an earlier opening before the dialog is shown again.
        _addedRoles.Clear();

        if (roleCollection != null)
        {
            // Roles match by Id: if the view model holds Ids 1 and 3 and the fetch returns 1, 2
            // and 3, only role 2 is offered.
            var roles = roleCollection
                .Where(x => vm.Roles.All(y => y.Id != x.Id))
                .ToList();

            _selector.SetCollection(new ObservableCollection<TRoleView>(roles));
        }

        // Set before showing, because AddRole reads the dialog's DataContext to reach this view
        // model.
        _browseWindow!.DataContext = vm;

        _browseWindow.ShowDialog();
    }
}
