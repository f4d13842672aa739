/*
 * A named column layout: a list of column names, a sort direction per field and a list of field
 * filters. ColumnSettingsRepository stores it.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Models
{
    public class ColumnSettings : BaseModel
    {
        private string _name = string.Empty;
        public string Name 
        { 
            // The getter never returns null. A null input stays null after value?.Trim(), and the
            // getter maps it to an empty string. Other input loses surrounding whitespace, so "
            // Main " becomes "Main".
            get => _name ?? string.Empty;
            set => SetField(ref _name, value?.Trim());
        }

        /// <summary>
        /// The collections start as null and are replaced as a whole through their setters.
        /// </summary>
        private List<string> _columns;
        public List<string> Columns
        {
            get => _columns;
            set => SetField(ref _columns, value);
        }

        private Dictionary<string, ListSortDirection> _fieldSortSettings;
        public Dictionary<string, ListSortDirection> FieldSortSettings
        {
            get => _fieldSortSettings; 
            set => SetField(ref _fieldSortSettings, value);
        }

        private List<FieldFilterSetting> _fieldFilters;
        public List<FieldFilterSetting> FieldFilters
        {
            get => _fieldFilters;
            set => SetField(ref _fieldFilters, value);
        }
    }
}
