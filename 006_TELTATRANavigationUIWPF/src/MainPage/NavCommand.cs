using System;
using System.Windows.Controls;
using System.Windows.Input;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.Navigation.UI.WPF.MainPage
{
    /// <summary>
    /// Command responsible for navigating to a specified workspace
    /// </summary>
    public class NavCommand : ICommand
    {
        private readonly Frame _frame;

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged = (sender, args) => { };

        public event EventHandler<NavigationLinkClickEventArgs> NavigationExecuted =
            (sender, args) => { };

        private bool _canExecute = true;
        /// <summary>
        /// Initializes a new instance of the <see cref="NavCommand"/> class.
        /// </summary>
        /// <param name="frame">The frame containing the workspace to be navigated to</param>
        public NavCommand(Frame frame)
        {
            _frame = frame;
        }

        /// <summary>
        /// Determines whether navigation to the specified workspace can be started
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>True if no navigation is in progress and the parameter is a non-empty path.</returns>
        public bool CanExecute(object parameter)
        {
            return _canExecute && !string.IsNullOrEmpty(parameter as string);
        }

        /// <summary>
        /// Navigates to the specified workspace
        /// </summary>
        /// <param name="parameter">The name of the workspace</param>
        public void Execute(object parameter)
        {
            _canExecute = false;
            OnCanExecuteChanged();

            var navigationLinkArgs = parameter as NavigationLinkClickEventArgs;
            var linkPath = navigationLinkArgs?.LinkPath ?? parameter as string;
            var workspace = string.IsNullOrWhiteSpace(linkPath) || linkPath == "/" ? "/HOME" : linkPath;

            try
            {
                _frame.Navigate(new Uri(string.Format("/MainPage/WorkspacePage.xaml?workspace={0}", workspace), UriKind.Relative));

                if (navigationLinkArgs is not null)
                {
                    OnNavigationExecuted(navigationLinkArgs);
                }
                else
                {
                    OnNavigationExecuted(workspace);
                }

                if (!MainPage.VisitedWorkSpaces.Contains(workspace))
                {
                    MainPage.VisitedWorkSpaces.Add(workspace);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            _canExecute = true;
            OnCanExecuteChanged();
        }

        private void OnNavigationExecuted(NavigationLinkClickEventArgs args)
        {
            NavigationExecuted(this, args);
        }

        private void OnNavigationExecuted(string path)
        {
            NavigationExecuted(this, new NavigationLinkClickEventArgs(string.Empty, path));
        }

        private void OnCanExecuteChanged()
        {
            CanExecuteChanged(this, null);
        }
    }
}
