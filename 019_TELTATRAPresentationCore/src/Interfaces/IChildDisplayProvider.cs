/*
 * Hosts child views: a dialog whose bool result ShowDialog returns, plus a right panel and a
 * right-panel popup, each shown and closed separately.
 */
using System;
using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IChildDisplayProvider
    {
        /// <summary>
        /// By default the dialog does not use the minimum window size, can be closed, and hides its
        /// maximize button.
        /// </summary>
        bool ShowDialog(string title, UserControl view, bool useMinWindowSize = false, bool canClose = true, bool hideMaximizeButton = true);
        void DisplayRightPanel(UserControl view);
        void CloseRightPanel();
        void DisplayRightPanelPopup(UserControl view);
        void CloseRightPanelPopup();
    }
}
