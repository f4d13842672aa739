/*
 * Navigation entry on IDtoBase with settable titles, descriptions, icon, path, workspace and an
 * integer rank.
 */
namespace TELTATRA.BusinessCore.Interfaces
{
    public interface INavigationLink: IDtoBase
    {
        string FullDescription{ get; set; }
        string FullTitle{ get; set; }
        string Icon{ get; set; }
        string Path{ get; set; }
        int Rank{ get; set; }
        string ShortDescription{ get; set; }
        string ShortTitle{ get; set; }
        string Workspace{ get; set; }

    }
}
