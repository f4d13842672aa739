/*
 * Publishes the workspace's current size to the theme manager singleton whenever it changes,
 * ignoring zero sizes. It also caps the second column of the split container relative to the
 * container's width.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TELTATRA.PresentationCore.Resources;

namespace TELTATRA.PresentationCore.WPF.Workspaces
{
    public partial class EditorWorkspaceTemplate : UserControl
    {
        public EditorWorkspaceTemplate()
        {
            this.InitializeComponent();
        }

        private void UpdateWorkspaceSizeConstraints(object sender, SizeChangedEventArgs e)
        {
            // Skips zero sizes, such as those of a collapsed or not yet measured workspace, so the
            // last real size stays stored.
            if (e.NewSize.Height > 0 && e.NewSize.Width > 0)
            {
                Win911ThemeManager.Singleton.WorkspaceHeight = e.NewSize.Height;
                Win911ThemeManager.Singleton.WorkspaceWidth = e.NewSize.Width;
            }
        }

        private void HandleSplitContainerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Leaves at least 100 pixels for the rest of the split container; Math.Max keeps the
            // limit at 0 rather than negative, for example 0 when ActualWidth is 80.
            SplitContainer.ColumnDefinitions[1].MaxWidth = Math.Max(0, SplitContainer.ActualWidth - 100);
        }
    }
}
