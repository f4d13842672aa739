/*
 * Holds one column's filter as plain settable values: up to two operand, operator and
 * case-sensitivity sets, joined by a single Telerik logical operator.
 */
using Telerik.Windows.Data;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Models
{
    public class FieldFilterSetting
    {
        public string ColumnName { get; set; }

        public object Operand1 { get; set; }

        public FilterOperator Operator1 { get; set; }

        public bool IsCaseSensitive1 { get; set; }

        public object Operand2 { get; set; }

        public FilterOperator Operator2 { get; set; }

        public bool IsCaseSensitive2 { get; set; }

        public FilterCompositionLogicalOperator LogicalOperator { get; set; }
    }
}
