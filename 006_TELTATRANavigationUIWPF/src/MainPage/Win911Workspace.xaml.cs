namespace TELTATRA.Navigation.UI.WPF.MainPage
{
    /// <summary>
    /// Represents the common layout control for workspaces.
    /// </summary>
    public partial class Win911Workspace
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Win911Workspace"/> class.
        /// </summary>
        public Win911Workspace()
        {
            InitializeComponent();
        }
    }
}
