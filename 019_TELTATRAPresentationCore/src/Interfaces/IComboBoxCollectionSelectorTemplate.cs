/*
 * A selector template that shows its items in a RadComboBox, with a label for that box.
 */
using System;
using Telerik.Windows.Controls;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IComboBoxCollectionSelectorTemplate : ICollectionSelectorTemplate
    {
        RadComboBox SelectorComboBox { get; }
        Telerik.Windows.Controls.Label SelectorLabel { get; }
    }
}
