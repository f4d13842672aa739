/*
 * Carries a dashboard's editable state: its title, widgets, tooltip and system-display flags,
 * color entries and selected system, as plain properties on a BaseModel.
 */
using System.Collections.Generic;
using TELTATRA.ControlCenter.WPF.Dashboard.Dashboard;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Models;

public class DashboardEdit : BaseModel
{
    public string Title { get; set; }

    public List<WidgetBase> Widgets { get; set; }

    public bool ShowInformationToolTip { get; set; }

    public bool ShowSystems { get; set; }

    public List<WidgetColorListViewData> ColorData { get; set; }

    public string SelectedSystem { get; set; }
}
