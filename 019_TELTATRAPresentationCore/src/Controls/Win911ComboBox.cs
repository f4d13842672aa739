/*
 * Re-reads SelectedValue from its binding whenever a selection change leaves nothing selected, so
 * a bound value gets another chance to match an item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace TELTATRA.PresentationCore.Controls
{
	/// <summary>
	/// This is a flavor of the Telerik RadComboBox that will try and rebind the source if the SelectedIndex is less than 0 (i.e. did not select the specified source)
	/// while setting a binding on the OneWay SelectedValue dependency property to a property that does not implement IEquatable
	/// <remarks>
	/// Note: This occurs because we had to create a Win911ViewModel from scratch in the backend which means that we created
	/// different references to the underlying records.  However, they all represent the same record in the database.
	/// However, the IEqualityComparer<T> infrastructure calls the Equal(T t) operator which was not overridden on any of
	/// our ViewModels which casues the SelectedValue oneway binding (probably used by WPF internally) to fail of the ss
	/// references are different, which is subsequently mitigated by this control even if the binding is changed to two-way
	/// </remarks>
	/// </summary>
	public class Win911ComboBox : RadComboBox
	{
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			// Base handling runs first so Telerik's own selection work and the SelectionChanged
			// event complete before the retry.
			base.OnSelectionChanged(e);
			RefreshSelection();
		}
		private void RefreshSelection()
		{
			// An item is selected (index 0 or above), so there is nothing to restore; this also
			// ends the retry once UpdateTarget manages to select an item.
			if (this.SelectedIndex >= 0)
			{
				return;
			}

			var bindingExpression = this.GetBindingExpression(Selector.SelectedValueProperty);

			// Without a binding on SelectedValue the expression is null and nothing happens.
			bindingExpression?.UpdateTarget();
		}
	}
}
