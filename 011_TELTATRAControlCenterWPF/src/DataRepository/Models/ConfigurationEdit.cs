/*
 * The stored Control Center configuration: the list of systems (a Navigation server with its
 * Dispatcher) the program connects to. A change in any item shows up as a change on the whole.
 */
using System.Collections.ObjectModel;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Models;

public class ConfigurationEdit : BaseModel
{
    private ObservableCollection<ConfigurationItemEdit> _configurationItems;

    public ObservableCollection<ConfigurationItemEdit> ConfigurationItems
    {
        get => _configurationItems;
        set
        {
            var oldItems = _configurationItems;
            if (!SetField(ref _configurationItems, value))
            {
                return;
            }

            if (oldItems != null)
            {
                oldItems.CollectionChanged -= CollectionChanged;
                foreach (var item in oldItems)
                {
                    item.ModelChanged -= ConditionOnModelChanged;
                }
            }

            if (_configurationItems != null)
            {
                _configurationItems.CollectionChanged += CollectionChanged;
                foreach (var item in _configurationItems)
                {
                    item.ModelChanged += ConditionOnModelChanged;
                }
            }
        }
    }

    public ConfigurationEdit()
    {
        ConfigurationItems = new ObservableCollection<ConfigurationItemEdit>();
    }
}
