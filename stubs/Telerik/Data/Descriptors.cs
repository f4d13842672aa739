// Stand-in for Telerik UI for WPF (not served here): the sort and filter descriptors of Telerik.Windows.Data.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Telerik.Windows.Data
{
    public enum FilterOperator
    {
        IsLessThan,
        IsLessThanOrEqualTo,
        IsEqualTo,
        IsNotEqualTo,
        IsGreaterThanOrEqualTo,
        IsGreaterThan,
        StartsWith,
        EndsWith,
        Contains,
        DoesNotContain,
        IsContainedIn,
        IsNotContainedIn,
        IsNull,
        IsNotNull,
        IsEmpty,
        IsNotEmpty
    }

    public enum FilterCompositionLogicalOperator
    {
        And,
        Or
    }

    public interface IFilterDescriptor : INotifyPropertyChanged
    {
    }

    /// <summary>
    /// Only Member, Operator and Value are kept and no filter is built from them, while Telerik's
    /// FilterDescriptor also has IsCaseSensitive and MemberType.
    /// </summary>
    public class FilterDescriptor : IFilterDescriptor
    {
        private string _member;
        private FilterOperator _operator;
        private object _value;

        public FilterDescriptor()
        {
        }

        public FilterDescriptor(string member, FilterOperator filterOperator, object filterValue)
        {
            _member = member;
            _operator = filterOperator;
            _value = filterValue;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Member
        {
            get => _member;
            set => Set(ref _member, value);
        }

        public FilterOperator Operator
        {
            get => _operator;
            set => Set(ref _operator, value);
        }

        public object Value
        {
            get => _value;
            set => Set(ref _value, value);
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class FilterDescriptorCollection : ObservableCollection<IFilterDescriptor>
    {
    }

    public interface ISortDescriptor
    {
        ListSortDirection SortDirection { get; set; }
    }

    public abstract class SortDescriptorBase : ISortDescriptor
    {
        public ListSortDirection SortDirection { get; set; }
    }

    public class SortDescriptor : SortDescriptorBase
    {
        public string Member { get; set; }
    }

    public class SortDescriptorCollection : ObservableCollection<ISortDescriptor>
    {
    }

    /// <summary>The items a data control shows.</summary>
    public class DataItemCollection : ObservableCollection<object>
    {
        /// <summary>Replaces all items with <paramref name="items"/>, raising one Reset.</summary>
        internal void ReplaceAll(IEnumerable<object> items)
        {
            CheckReentrancy();
            Items.Clear();
            foreach (var item in items)
            {
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
