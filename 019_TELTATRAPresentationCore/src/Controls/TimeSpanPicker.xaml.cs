/*
 * Lays out five labelled whole-number spinners for days, hours, minutes, seconds and milliseconds,
 * with label text taken from string resources. Each Show property hides or shows a label and its
 * spinner together, and reports the spinner's visibility.
 */
using System.Windows;
using System.Windows.Controls;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Controls
{
	public partial class TimeSpanPicker : UserControl
	{
		public TimeSpanPicker()
		{
			this.InitializeComponent();

			this.daysLabel.Content = StringResources.Label_Days;
			this.hoursLabel.Content = StringResources.Label_Hours;
			this.minutesLabel.Content = StringResources.Label_Minutes;
			this.secondsLabel.Content = StringResources.Label_Seconds;
			this.millisecondsLabel.Content = StringResources.Label_Milliseconds;

			// A NumberFormatInfo built with its parameterless constructor has culture-independent
			// settings, so the spinners format the same whatever the UI culture; zero decimal
			// digits makes them display whole numbers only.
			System.Globalization.NumberFormatInfo noDecimalNumberFormat = new System.Globalization.NumberFormatInfo
				                                                              {
					                                                              NumberDecimalDigits = 0
				                                                              };

			// One shared instance, so changing its settings later affects all five spinners at
			// once.
			this.daysPicker.NumberFormatInfo = noDecimalNumberFormat;
			this.hoursPicker.NumberFormatInfo = noDecimalNumberFormat;
			this.minutesPicker.NumberFormatInfo = noDecimalNumberFormat;
			this.secondsPicker.NumberFormatInfo = noDecimalNumberFormat;
			this.millisecondsPicker.NumberFormatInfo = noDecimalNumberFormat;
		}

		public bool ShowDays
		{
			get
			{
				// Reads only the spinner, which the setter always keeps in step with its label.
				return this.daysPicker.Visibility == Visibility.Visible;
			}

			set
			{
				// Collapsed rather than Hidden, so the Auto-sized column shrinks to zero width
				// instead of leaving a gap; the other four Show properties follow the same
				// pattern.
				this.daysLabel.Visibility = this.daysPicker.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		public bool ShowHours
		{
			get
			{
				return this.hoursPicker.Visibility == Visibility.Visible;
			}

			set
			{
				this.hoursLabel.Visibility = this.hoursPicker.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		public bool ShowMinutes
		{
			get
			{
				return this.minutesPicker.Visibility == Visibility.Visible;
			}

			set
			{
				this.minutesLabel.Visibility = this.minutesPicker.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		public bool ShowSeconds
		{
			get
			{
				return this.secondsPicker.Visibility == Visibility.Visible;
			}

			set
			{
				this.secondsLabel.Visibility = this.secondsPicker.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		public bool ShowMilliseconds
		{
			get
			{
				return this.millisecondsPicker.Visibility == Visibility.Visible;
			}

			set
			{
				this.millisecondsLabel.Visibility = this.millisecondsPicker.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
			}
		}
	}
}
