/*
 * Backs the role-picking dialog: Load fetches all roles from RolesManager into Roles, and the
 * view's current selection is pushed through SetRolesSelectedCommand into SelectedRoles, which the
 * opener reads when the dialog ends. AssignedRoles is set by the opener and is not read in this
 * class.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Telerik.Windows.Controls;
using TELTATRA.OperatorWorkspace.NotificationSettingService;
using TELTATRA.OperatorWorkspace.Resources;
using TELTATRA.OperatorWorkspace.Services;

namespace TELTATRA.OperatorWorkspace.ViewModels
{
    public class RoleViewModel : BaseViewModel
    {
        #region private fields
        private ObservableCollection<Role> _roles;
        /// <summary>
        /// Starts empty, so reading it before any selection yields an empty list.
        /// </summary>
        private List<Role> _selectedRoles = new List<Role>();
        #endregion

        public ObservableCollection<Role> Roles
        {
            get
            {
                return _roles;
            }
            set
            {
                SetProperty(ref _roles, value);
            }
        }

        public List<Role> SelectedRoles
        {
            get
            {
                return _selectedRoles;
            }
            set
            {
                SetProperty(ref _selectedRoles, value);
            }
        }

        public List<Role> AssignedRoles { get; set; }

        #region Injected Dependecies
        public RolesManager RolesManager { get; set; } = RolesManager.Default;
        #endregion

        public RoleViewModel()
            : base()
        {
        }

        public override void Load()
        {
            ExecuteAsync(LoadRoles, StringResources.Error_FetchingRoles);
        }

        private async Task LoadRoles()
        {
            var roles = await RolesManager.GetAll(false);
            Roles = new ObservableCollection<Role>(roles);
        }

        public ICommand SetRolesSelectedCommand
        {
            get
            {
                // The command parameter is treated as an IList; anything else arrives as null.
                return new DelegateCommand(o => SetRolesSelected(o as IList));
            }
        }

        private void SetRolesSelected(IList selection)
        {
            // Items that are not Role are dropped, and a null selection sets SelectedRoles to
            // null.
            SelectedRoles = selection?.OfType<Role>().ToList();
        }
    }
}
