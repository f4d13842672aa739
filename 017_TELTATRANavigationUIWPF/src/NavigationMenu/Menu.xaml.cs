/*
 * Builds the navigation menu tree from workspace metadata. Each slash-separated path becomes a
 * chain of NavigationMenuItem nodes. Missing intermediate levels are created on the way and
 * decorated from PathsInfo, and leaves take their title and icon from the workspace's info type. A
 * feedback entry is appended, the tree is sorted by rank and title at every level, and the result
 * is bound to NavigationView. Containers are then expanded once generated, and selecting an item
 * runs MainPage.NavigateCommand.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.Navigation.UI.WPF.MainPage;
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.PresentationCore.Icons.Navigation;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.Navigation.UI.WPF.NavigationMenu
{
	public partial class Menu
	{
		private const string FeedbackPath = "/Feedback";

		public List<NavigationMenuItem> Items { get; set; } = new List<NavigationMenuItem>();
		/// <summary>
		/// Title, icon and rank for intermediate levels that no workspace supplies itself, matched
		/// by exact path.
		/// </summary>
		public List<PathInfo> PathsInfo { get; } = new List<PathInfo>(new List<PathInfo>
		{
			new PathInfo { Path = "/Contact",    Title = NavigationStringResources.Label_Contacts,      Icon = PresentationCore.Resources.IconResources.Contacts,		Rank = 1000 },
			new PathInfo { Path = "/Alarming",   Title = NavigationStringResources.Label_AlarmSources,  Icon = PresentationCore.Resources.IconResources.AlarmSources,	Rank = 3000 },
			new PathInfo { Path = "/System",     Title = NavigationStringResources.Label_System,        Icon = PresentationCore.Resources.IconResources.Settings,		Rank = 6000 }
		});

		public Menu()
		{
			InitializeComponent();
		}

		private void OnNavigationViewSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only the first newly selected item is used; every selection, even one without a
			// path, hides the patent information.
			if (e.AddedItems.Count <= 0)
			{
				return;
			}

			var item = e.AddedItems[0] as NavigationMenuItem;

			if (!string.IsNullOrWhiteSpace(item?.Path))
			{
				MainPage.MainPage.NavigateCommand.Execute(item.Path);
			}

			MainPage.MainPage.Instance.UpdatePatentVisibility(System.Windows.Visibility.Collapsed);
		}

		private void OnFeedbackItemClick(object sender, System.Windows.RoutedEventArgs e)
		{
			ShowFeedbackPage();
		}

		private static void ShowFeedbackPage()
		{
			try
			{
				System.Diagnostics.Process.Start(new System.Uri("http://www.vendor.example/product-feedback/").ToString());
			}
			catch (System.Exception e)
			{
				TELTATRA.BusinessCore.Helpers.Logger.LogException(e);
			}
		}

		/// <summary>
		/// Throws when there is no metadata; call it once, since Items is appended to rather than
		/// cleared.
		/// </summary>
		public void BuildMenu(List<IWorkspaceMetadata> items)
		{
			if (items == null || !items.Any())
			{
				throw new System.Exception(NavigationStringResources.Message_UnableToLoadMenu);
			}

			// Inserting items sorted by path to make sure menu hierarchy is built correctly. If path is shorter than another one, insert will happen properly.
			items = items.OrderBy(i => i.Path).ToList();
			// Sorting puts "/System" before "/System/Users", so a parent leaf exists before its
			// children descend into it.
			items.ForEach(BuildMenuItem);
			
			// Adding feedback item manually
			Items.Add(new NavigationMenuItem("Feedback", FeedbackPath)
			{
				Title = NavigationStringResources.Label_SendFeedback, Icon = new Feedback(), Rank = 9000, IsSelectable = false
			});

			// Sorting returns a new list, so Items must be reassigned before it becomes the
			// ItemsSource.
			Items = SortMenu(Items);

			NavigationView.ItemContainerGenerator.StatusChanged += HandleItemContainerGeneratorStatusChanged;
			NavigationView.ItemsSource = Items;
		}

		/// <summary>
		/// Containers exist only after generation completes; unloaded ones are expanded from their
		/// Loaded event instead.
		/// </summary>
		private void HandleItemContainerGeneratorStatusChanged(object sender, System.EventArgs e)
		{
			if (NavigationView.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
			{
				return;
			}

			foreach (var item in NavigationView.Items.OfType<NavigationMenuItem>())
			{
				if (NavigationView.ItemContainerGenerator.ContainerFromItem(item) is RadNavigationViewItem itemContainer)
				{
					itemContainer.IsSelectable = item.IsSelectable;

					if (item.Path == FeedbackPath)
					{
						itemContainer.Click += OnFeedbackItemClick;
					}

					if (itemContainer.IsLoaded)
					{
						itemContainer.IsExpanded = true;
					}
					else
					{
						itemContainer.Loaded += HandleItemLoaded;
					}
				}
			}
		}

		/// <summary>
		/// Unsubscribes itself so the expansion happens only on the first load.
		/// </summary>
		private void HandleItemLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
			if (!(sender is RadNavigationViewItem itemContainer))
			{
				return;
			}

			itemContainer.Loaded -= HandleItemLoaded;
			itemContainer.IsExpanded = true;
		}

		/// <summary>
		/// Walks the path one segment at a time; siblings are matched on Id, the single segment.
		/// For "/System/Users" on an empty menu, "System" is created with path "/System" and its
		/// PathsInfo entry, then "Users" is added under it with the full metadata.
		/// </summary>
		private void BuildMenuItem(IWorkspaceMetadata data)
		{
			if (string.IsNullOrWhiteSpace(data?.Path))
			{
				return;
			}

			var parts = data.Path.Trim('/').Split('/');
			var last = parts.Last();
			var items = Items;

			for (var i = 0; i < parts.Length; i++)
			{
				var part = parts[i];
				var isLast = i == parts.Length - 1;

				var existingItem = items.FirstOrDefault(item => item.Id == part);

				if (existingItem == null)
				{
					if (isLast)
					{
						existingItem = BuildMenuItem(last, data);
						items.Add(existingItem);
						return;
					}
					else
					{
						// Rebuilds the path of the intermediate node from the segments so far,
						// e.g. parts [A, B, C] at i = 1 gives "/A/B".
						var finalPath = string.Empty;
						for (var j = 0; j <= i; j++)
						{
							finalPath += $"/{parts[j]}";
						}

						existingItem = new NavigationMenuItem(part, finalPath);
						items.Add(existingItem);
						items = existingItem.SubItems;
						UpdateItemFromPathsInfo(existingItem);
					}
				}
				else
				{
					// A path that already exists as an intermediate node is updated in place
					// rather than duplicated.
					if (isLast)
					{
						UpdateMenuItem(existingItem, data);
						return;
					}
					else
					{
						items = existingItem.SubItems;
					}
				}
			}
		}

		private void UpdateItemFromPathsInfo(NavigationMenuItem item)
		{
			var info = PathsInfo.FirstOrDefault(p => p.Path == item.Path);

			if (info == null)
			{
				return;
			}

			item.Title = info.Title;
			item.Rank = info.Rank;
			item.Icon = info.Icon;
		}

		private NavigationMenuItem BuildMenuItem(string id, IWorkspaceMetadata data)
		{
			var item = new NavigationMenuItem(id, data.Path);

			UpdateMenuItem(item, data);

			return item;
		}

		/// <summary>
		/// The rank always comes from the metadata; title, icon and selectability are set only when
		/// the info type can be created and implements IWorkspaceInfo, so other items stay
		/// unselectable.
		/// </summary>
		private void UpdateMenuItem(NavigationMenuItem item, IWorkspaceMetadata data)
		{
			item.Rank = data.PathRank;

			if (data.WorkspaceInfoType == null)
			{
				return;
			}

			try
			{
				var info = System.Activator.CreateInstance(data.WorkspaceInfoType) as IWorkspaceInfo;

				if (info == null)
				{
					Logger.Log(LogType.Error, $"Unable to load info for workspace {item.Path}, provided type {data.WorkspaceInfoType} does not inherit {nameof(IWorkspaceInfo)}");
					return;
				}

				item.Title = info.Title;
				item.Icon = info.Icon;
				item.IsSelectable = true;
			}
			catch (System.Exception e)
			{
				TELTATRA.BusinessCore.Helpers.Logger.LogException(e, 0, $"Unable to load info for workspace {item.Path}");
			}
		}

		/// <summary>
		/// Orders by Rank, then Title; child lists are sorted recursively only when they hold more
		/// than one item.
		/// </summary>
		private List<NavigationMenuItem> SortMenu(List<NavigationMenuItem> items)
		{
			var result = items.OrderBy(i => i.Rank).ThenBy(i => i.Title).ToList();

			foreach (var item in result.Where(item => item.SubItems != null && item.SubItems.Count > 1))
			{
				item.SubItems = SortMenu(item.SubItems);
			}

			return result;
		}

	}
}
