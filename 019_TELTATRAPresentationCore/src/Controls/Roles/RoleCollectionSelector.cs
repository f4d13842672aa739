/*
 * Presents roles in a multi-select grid with Name and Description columns and paints each Name
 * cell in that role's own background and foreground colours. The grid is always bound to one
 * private collection; SetCollection refills it from the caller's list and clears the selection.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.PresentationCore.Controls.CollectionSelector;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.ViewModels;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Controls.Roles
{
	public class RoleCollectionSelector<TRoleView, TCollectionViewModel, TViewCollection> : GridViewCollectionSelector<TCollectionViewModel, TViewCollection>
		where TRoleView : IRole
		where TCollectionViewModel : Win911CollectionViewModelBase<TCollectionViewModel, TViewCollection>, new()
		where TViewCollection : IWin911BusinessObjectCollection
	{
		private readonly ObservableCollection<TRoleView> _collection = new ObservableCollection<TRoleView>();

		public RoleCollectionSelector()
			: base(true, true)
		{
			this.SetupGridView();
		}

		/// <summary>
		/// Copies items rather than binding the caller's collection, so later changes to that
		/// collection do not reach the grid until SetCollection runs again.
		/// </summary>
		public void SetCollection(ObservableCollection<TRoleView> collection)
		{
			this._collection.Clear();
			foreach (TRoleView target in collection)
			{
				this._collection.Add(target);
			}

			this.GridView.ItemsSource = this._collection;
			this.GridView.SelectedItems.Clear();
		}

		public void SetupGridView()
		{
			this.GridView.ItemsSource = this._collection;
			this.UpdateGridViewColumnsAndMode(GetColumns(), CollectionSelectorMode.MultipleSelect);
			// Runs from the constructor; each further call adds another CellLoaded subscription.
			this.GridView.CellLoaded += this.CellLoaded;
		}

		private static Collection<GridViewColumn> GetColumns()
		{
			return new Collection<GridViewColumn>()
					  {
						  NewColumn("Name", StringResources.Label_Name, typeof(string)),
						  NewColumn("Description", StringResources.Label_Description, typeof(string))
					  };
		}

		private void CellLoaded(object sender, CellEventArgs e)
		{
			// Only data cells of the Name column whose data context is a role get coloured;
			// headers and other columns keep the grid's styling.
			if (e.Cell is GridViewCell && e.Cell.Column.UniqueName == "Name" && e.Cell.DataContext is TRoleView role)
			{
				e.Cell.Background = new SolidColorBrush(ColorsConverter.GetColorFromString(role.BackgroundColor));
				e.Cell.Foreground = new SolidColorBrush(ColorsConverter.GetColorFromString(role.ForegroundColor));
			}
		}
	}
}
