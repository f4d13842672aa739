using System.Collections.ObjectModel;
using System.Linq;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;

namespace TELTATRA.ControlCenter.WPF.Dashboard
{
    /// <summary>
    /// The stored dashboards and the one shown; Start loads them and refreshes the shown widgets.
    /// </summary>
    public class DashboardsViewModel : BaseViewModel
    {
        private DashboardEdit _selectedDashboard;

        public DashboardRepository Repository { get; set; } = new DashboardRepository();

        public ObservableCollection<DashboardEdit> Dashboards { get; } = new ObservableCollection<DashboardEdit>();

        public DashboardEdit SelectedDashboard
        {
            get => _selectedDashboard;
            set => SetProperty(ref _selectedDashboard, value);
        }

        public void Start()
        {
            Dashboards.Clear();
            foreach (var dashboard in Repository.GetAll().Result ?? Enumerable.Empty<DashboardEdit>())
            {
                Dashboards.Add(dashboard);
            }

            SelectedDashboard = Dashboards.FirstOrDefault();
            foreach (var widget in SelectedDashboard?.Widgets ?? Enumerable.Empty<Infastructure.WidgetBase>())
            {
                _ = widget.Refresh();
            }
        }
    }
}
