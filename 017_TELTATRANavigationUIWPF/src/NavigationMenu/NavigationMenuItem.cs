/*
 * Node of the menu tree: Id is one path segment matched among siblings, Path the full navigation
 * path, and SubItems the children.
 */
using System.Collections.Generic;

namespace TELTATRA.Navigation.UI.WPF.NavigationMenu
{
	public class NavigationMenuItem
	{
		public string Title { get; set; }
		public string Path { get; }
		public string Id { get; }
		public int Rank { get; set; }
		public object Icon { get; set; }
		public bool IsSelectable { get; set; }
		public List<NavigationMenuItem> SubItems { get; set; } = new List<NavigationMenuItem>();

		public NavigationMenuItem(string id, string path)
		{
			Path = path;
			Id = id;
		}
	}
}
