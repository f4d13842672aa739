/*
 * Fills a shared static list with the members of the local machine's Administrators group, with
 * nested groups expanded, each written as server\name.
 */
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;

namespace TELTATRA.ControlCenter.WPF.Announcer.Helpers
{
    public static class BrowseUsers
    {
        public static List<string> Names { get; set; } = new List<string>();

        public static void RefreshUsernames()
        {
            // Cleared first, so the list is left empty when the group cannot be found.
            Names.Clear();

            using (var principalContext = new PrincipalContext(ContextType.Machine))
            {
                using (var groupPrincipal = GroupPrincipal.FindByIdentity(principalContext, IdentityType.Name, "Administrators"))
                if (groupPrincipal != null)
                {
                    // Get the users in the group
                    using (var members = groupPrincipal.GetMembers(true))
                    foreach (Principal member in members)
                    {
                        // Entries take the form "SERVER\name", built from the member context's
                        // connected server.
                        Names.Add(member.Context.ConnectedServer + "\\" + member.Name);
                    }
                }
            }
        }

    }
}
