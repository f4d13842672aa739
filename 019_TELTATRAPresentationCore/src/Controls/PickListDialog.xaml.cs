/*
 * Shows a titled list of key/value pairs and reports the key of whatever the user clicks through
 * OnItemPicked. The dialog is its own data context, so the markup binds Title and PickList to
 * these properties. The learn-more button opens a format help popup through NavigationProvider,
 * which must be set before that button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using TELTATRA.PresentationCore.Controls.Format;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Controls
{
	public partial class PickListDialog : UserControl
	{
		public object SelectedElement
		{
			get
			{
				return AlarmElementList.SelectedItem;
			}

			set
			{
				AlarmElementList.SelectedItem = value;
			}
		}

		public string Title { get; set; }
		public ReadOnlyDictionary<string, string> PickList { get; set; }
		public Action<string> OnItemPicked { get; set; }

		public IChildDisplayProvider NavigationProvider { get; set; }

		public FormatLearnMorePopup FormatLearnMorePopup { get; set; }

		public PickListDialog(string title)
		{
			this.InitializeComponent();

			this.Title = title;
			this.DataContext = this;

			if (string.IsNullOrWhiteSpace(title))
			{
				this.TitleBox.Visibility = Visibility.Collapsed;
			}
		}

		private void LearnMoreBtn_OnClick(object sender, RoutedEventArgs e)
		{
			// Created on the first click and reused on every later one.
			if (FormatLearnMorePopup == null)
			{
				FormatLearnMorePopup = new FormatLearnMorePopup();
			}

			NavigationProvider.ShowDialog(StringResources.Format_LearnMoreTitle, FormatLearnMorePopup, false, true, true);
		}

		private void HandleAlarmElementListOnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (SelectedElement is KeyValuePair<string, string> selected && !string.IsNullOrWhiteSpace(selected.Key))
			{
				this.OnItemPicked?.Invoke(selected.Key);
				// Clearing raises SelectionChanged again with no item, which fails the pattern
				// match above, so the callback does not fire twice; it also lets the same entry be
				// picked again right away.
				this.SelectedElement = null;
			}
		}
	}
}
