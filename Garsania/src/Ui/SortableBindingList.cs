/*
 * Adds single-property sorting to BindingList<T>, so a grid can sort its bound items.
 * ApplySortCore orders the wrapped items by a PropertyDescriptor's values through ValueComparer,
 * writes them back in place and raises one Reset so bound controls redraw. The three fields record
 * that sort for the IsSorted, SortProperty and SortDirection overrides. RemoveSortCore clears two
 * of those fields and leaves the items in their sorted order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Garsania.Ui
{
    /// <summary>
    /// Binding list that sorts itself by one property, so a BindingSource.Sort string and a click
    /// on a DataGridView column header reorder the bound items.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool _isSorted;
        private PropertyDescriptor _sortProperty;
        private ListSortDirection _sortDirection;

        /// <summary>
        /// The base list wraps the given list rather than copying it, so a sort also reorders the
        /// caller's list.
        /// </summary>
        public SortableBindingList(List<T> list) : base(list)
        {
        }

        protected override bool SupportsSortingCore => true;

        protected override bool IsSortedCore => _isSorted;

        protected override PropertyDescriptor SortPropertyCore => _sortProperty;

        protected override ListSortDirection SortDirectionCore => _sortDirection;

        /// <summary>
        /// The sort is stable, so items with equal values keep their previous order. Nulls come
        /// first when ascending.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // ToList materialises the order before the loop below overwrites Items, the same
            // sequence this lazy query reads from.
            var sorted = direction == ListSortDirection.Ascending
                ? Items.OrderBy(x => prop.GetValue(x), ValueComparer.Instance).ToList()
                : Items.OrderByDescending(x => prop.GetValue(x), ValueComparer.Instance).ToList();

            // Assigning through Items rather than this[] raises no ItemChanged event per item; the
            // single Reset below stands in for all of them.
            for (var i = 0; i < sorted.Count; i++)
            {
                Items[i] = sorted[i];
            }

            _sortProperty = prop;
            _sortDirection = direction;
            _isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            _isSorted = false;
            _sortProperty = null;
        }

        private class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(object x, object y)
            {
                // Null and DBNull are equal to each other and below every other value, so they
                // lead an ascending sort and trail a descending one.
                if (x == null || x is DBNull)
                {
                    return y == null || y is DBNull ? 0 : -1;
                }

                if (y == null || y is DBNull)
                {
                    return 1;
                }

                // Values of one type compare by their own IComparable. Mixed or non-comparable
                // types fall back to culture-aware text, so an int 10 and a long 9 compare as "10"
                // and "9", which puts 10 first.
                if (x is IComparable comparable && x.GetType() == y.GetType())
                {
                    return comparable.CompareTo(y);
                }

                return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            }
        }
    }
}
