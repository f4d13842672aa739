/*
 * Display settings applied to an intermediate menu level with a matching path.
 */
namespace TELTATRA.Navigation.UI.WPF.NavigationMenu
{
	public class PathInfo
	{
		public string Path { get; set; }
		public string Title { get; set; }
		public object Icon { get; set; }
		public int Rank { get; set; }
	}
}
