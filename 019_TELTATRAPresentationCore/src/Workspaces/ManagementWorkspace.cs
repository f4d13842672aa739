/*
 * Shows a module's license state in an editor workspace by switching a full overlay and a warning
 * pane. The constructor ties the UI to a LicenseInfoBase through its LicenseLoaded event. Every
 * update is marshalled to the dispatcher, and the message text is chosen by license type.
 */
using System;
using System.Windows;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.PresentationCore.Licensing;

namespace TELTATRA.PresentationCore.Workspaces
{
    public abstract class ManagementWorkspace<T> : EditorWorkspace where T : LicenseViewBase<T>
    {
        protected ManagementWorkspace(LicenseInfoBase<T> moduleLicenseInfo)
        {
            ModuleLicenseInfo = moduleLicenseInfo;
            // Subscribing first and then checking IsLoaded covers a license that finished loading
            // before this workspace existed, which would otherwise leave the panes unset.
            ModuleLicenseInfo.LicenseLoaded += ModuleLicenseInfo_LicenseLoaded;
            if (ModuleLicenseInfo.IsLoaded)
                ModuleLicenseInfo_LicenseLoaded(null, null);
        }

        /// <summary>
        /// The name of this module (e.g. 'Alarm Notification')
        /// </summary>
        public abstract string Module { get; }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        protected LicenseInfoBase<T> ModuleLicenseInfo { get; private set; }

        private void ModuleLicenseInfo_LicenseLoaded(object sender, EventArgs e)
        {
            // The null-conditional call skips the update entirely when no dispatcher is attached.
            Dispatcher?.InvokeAsync(() =>
            {
                // Demo licenses end in one of two returns, so the violation check at the end only
                // runs for non-demo licenses.
                if (ModuleLicenseInfo.IsDemo)
                {
                    string expirationShortDateMessageText = null;
                    if (ModuleLicenseInfo.IsDemoExpired)
                    {
                        // In every branch the GE type is checked first, then Galleto, with the
                        // default strings last; a license flagged as both gets the GE text.
                        if (ModuleLicenseInfo.IsGELicenseType)
                            expirationShortDateMessageText = GELicenseNotificationStrings.ModuleEvaluationExpired(Module);
                        else if (ModuleLicenseInfo.IsGalletoLicenseType)
                            expirationShortDateMessageText = GalletoLicenseStrings.ModuleEvaluationExpired(Module);
                        else
                            expirationShortDateMessageText = LicenseNotificationStrings.ModuleEvaluationExpired(Module);

                        // An expired demo blocks the module with the overlay and hides the
                        // warning, since the overlay already carries the message.
                        LicenseExpirationOverlay.Visibility = Visibility.Visible;
                        LicenseExpirationOverlayText.Text = expirationShortDateMessageText;
                        LicenseWarningPane.Visibility = Visibility.Collapsed;
                        return;
                    }
                    else
                    {
                        if (ModuleLicenseInfo.IsGELicenseType)
                            expirationShortDateMessageText = GELicenseNotificationStrings.ModuleEvaluationExpiring(Module, ModuleLicenseInfo.DemoPeriodRemaining);
                        else if (ModuleLicenseInfo.IsGalletoLicenseType)
                            expirationShortDateMessageText = GalletoLicenseStrings.ModuleEvaluationExpiring(Module, ModuleLicenseInfo.DemoPeriodRemaining);
                        else
                            expirationShortDateMessageText = LicenseNotificationStrings.ModuleEvaluationExpiring(Module, ModuleLicenseInfo.DemoPeriodRemaining);

                        // A running demo stays usable: the overlay is hidden and only the warning
                        // pane shows.
                        LicenseExpirationOverlay.Visibility = Visibility.Collapsed;
                        LicenseWarningText.Text = expirationShortDateMessageText;
                        LicenseWarningPane.Visibility = Visibility.Visible;
                        return;
                    }
                }
                else
                {
                    string notLicensedShortDateMessageText = null;
                    if (!ModuleLicenseInfo.IsLicensed)
                    {
                        if (ModuleLicenseInfo.IsGELicenseType)
                            notLicensedShortDateMessageText = GELicenseNotificationStrings.ModuleNotLicensed(Module);
                        else if (ModuleLicenseInfo.IsGalletoLicenseType)
                            notLicensedShortDateMessageText = GalletoLicenseStrings.ModuleNotLicensed(Module);
                        else 
                            notLicensedShortDateMessageText = LicenseNotificationStrings.ModuleNotLicensed(Module);
                        
                        // An unlicensed module is blocked by the overlay; the warning pane is then
                        // set by the violation check below.
                        LicenseExpirationOverlay.Visibility = Visibility.Visible;
                        LicenseExpirationOverlayText.Text = notLicensedShortDateMessageText;
                    }
                    else
                    {
                        // A licensed module clears both panes, which the violation check may
                        // reopen.
                        LicenseExpirationOverlay.Visibility = Visibility.Collapsed;
                        LicenseWarningPane.Visibility = Visibility.Collapsed;
                    }
                }

                // The warning pane ends up showing the license's violation messages only when a
                // violation exists, and is collapsed otherwise.
                if (ModuleLicenseInfo.IsViolated)
                {
                    LicenseWarningText.Text = ModuleLicenseInfo.License.ViolationMessages;
                    LicenseWarningPane.Visibility = Visibility.Visible;
                }
                else
                {
                    LicenseWarningPane.Visibility = Visibility.Collapsed;
                }
            });
        }
    }
}
