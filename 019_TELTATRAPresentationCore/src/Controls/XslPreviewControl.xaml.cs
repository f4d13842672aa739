/*
 * Runs an XSL transform over sample or supplied XML and shows the result, as rendered HTML in a
 * browser inside a popup or as plain text, with SSML tags stripped in speech mode. Any change to
 * Xml or Xsl, through the setters or through the property system, calls GeneratePreview, which
 * awaits XslTransformCommand.ExecuteAsync and posts the results back through the dispatcher. The
 * IsError, IsValidHtmlXsl, IsValidTextXsl and ErrorText values raise PropertyChanged so bound
 * markup can switch between output and error message. With FixedSize set, the control asks for no
 * space and fits its content into the space it was last arranged in.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Commands;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Controls
{
	public partial class XslPreviewControl : UserControl, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		private bool _isError;
		private bool _isValidHtmlXsl;
		private bool _isValidTextXsl;
		private string _errorText;

		/// <summary>
		/// Static initializers run in textual order, so these and _xsl below must stay above the
		/// DependencyProperty fields that use them as defaults; moved below, those defaults would
		/// be registered as null.
		/// </summary>
		public static string AlarmXml { get; } = SampleXmlHelper.TestAlarmXml;
		public static string ReportXml { get; } = SampleXmlHelper.TestReportXml;

		public string Xml
		{
			get { return (string)GetValue(XmlProperty); }
			set
			{
				this.SetValue(XmlProperty, value);
				this.GeneratePreview(this.Xml, this.Xsl);
			}
		}

		private static readonly string _xsl = SampleXmlHelper.NoXsl;

		public string Xsl
		{
			get { return (string)GetValue(XslProperty); }
			set
			{
				this.SetValue(XslProperty, value);
				this.GeneratePreview(this.Xml, this.Xsl);
			}
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{	
			// Bindings and styles write through SetValue and skip the CLR setters, so this catches
			// every change to the two inputs.
			if (e.Property.Name == "Xsl" || e.Property.Name == "Xml")
			{
				this.GeneratePreview(this.Xml, this.Xsl);
			}

			base.OnPropertyChanged(e);
		}

		public bool FixedSize
		{
			get { return (bool)GetValue(FixedSizeProperty); }
			set { this.SetValue(FixedSizeProperty, value); }
		}

		public PreviewMode Mode
		{
			get { return (PreviewMode)GetValue(ModeProperty); }
			set { this.SetValue(ModeProperty, value); }
		}

		public bool IsSimpleFormat
		{
			get { return (bool)GetValue(IsSimpleFormatProperty); }
			set { this.SetValue(IsSimpleFormatProperty, value); }
		}

		public string FormatText
		{
			get { return (string)GetValue(SimpleFormatTextProperty); }
			set { this.SetValue(SimpleFormatTextProperty, value); }
		}

		public string Output
		{
			get { return (string)GetValue(OutputProperty); }
			set { this.SetValue(OutputProperty, value); }
		}

		public bool IsError
		{
			get => this._isError;
			set
			{
				this._isError = value;
				this.OnPropertyChanged("IsError");
			}
		}

		public bool IsValidHtmlXsl
		{
			get => this._isValidHtmlXsl;
			set
			{
				this._isValidHtmlXsl = value;
				this.OnPropertyChanged("IsValidHtmlXsl");
			}
		}

		public bool IsValidTextXsl
		{
			get => this._isValidTextXsl;
			set
			{
				this._isValidTextXsl = value;
				this.OnPropertyChanged("IsValidTextXsl");
			}
		}

		public string ErrorText
		{
			get => this._errorText;
			set
			{
				this._errorText = value;
				this.OnPropertyChanged("ErrorText");
			}
		}

		/// <summary>
		/// Starts at infinity so the first fixed-size measure is limited only by the constraint.
		/// </summary>
		private Size _lastArrangeSize = new Size(System.Double.PositiveInfinity, System.Double.PositiveInfinity);

		public XslPreviewControl()
		{
			this.InitializeComponent();

			this.DataContext = this;
			this.GeneratePreview(this.Xml, this.Xsl);

		}

		protected override Size MeasureOverride(Size constraint)
		{
			if (this.FixedSize)
			{
				// Example: last arranged at 300x200 with a 500x100 constraint, the content is
				// measured at 300x100, yet the control reports a desired size of zero.
				base.MeasureOverride(new Size(Math.Min(this._lastArrangeSize.Width, constraint.Width), Math.Min(this._lastArrangeSize.Height, constraint.Height)));
				return new Size(0, 0);
			}

			return base.MeasureOverride(constraint);
		}

		protected override Size ArrangeOverride(Size arrangeSize)
		{
			if (!this.FixedSize)
			{
				return base.ArrangeOverride(arrangeSize);
			}

			// WPF1.0 has a bug that may cause the control's
			// Measure override function to not be called 
			// on load, which will cause the control to not 
			// render at all. 
			//
			// Workaround is to call MeasureOverride from 
			// ArrangeOverride

			if (this._lastArrangeSize != arrangeSize)
			{
				// Recording the size here is what lets the next MeasureOverride clamp to it.
				this._lastArrangeSize = arrangeSize;
				base.MeasureOverride(arrangeSize);
			}

			return base.ArrangeOverride(arrangeSize);
		}

		public async void GeneratePreview(string xml, string xsl)
		{
			// Null or empty XSL goes straight to the nothing-to-preview message without calling
			// the transform.
			if (string.IsNullOrEmpty(xsl))
			{
				this.ErrorText = StringResources.Message_NothingToPreview;
				this.IsError = true;
				this.IsValidHtmlXsl = false;
				this.IsValidTextXsl = false;
				Logger.Log(LogType.Debug, this.ErrorText);
				return;
			}

			// FormatText and IsSimpleFormat are dependency properties, readable only on the
			// control's thread, so both are read before the await.
			string simpleFormat = this.FormatText;
			var xslResults = await XslTransformCommand.ExecuteAsync(xml, xsl, this.IsSimpleFormat, simpleFormat);
			await this.Dispatcher.BeginInvoke(new System.Action(() =>
				{
					// Succeeded is checked first, so Result is only dereferenced once the command
					// has succeeded.
					if (!xslResults.Succeeded || xslResults.Result.Error != null)
					{
						this.ErrorText = StringResources.Message_ErrorPreview + (xslResults.Error ?? xslResults.Result?.Error);
						this.IsError = true;
						this.IsValidHtmlXsl = false;
						this.IsValidTextXsl = false;
						Logger.Log(LogType.Debug, this.ErrorText);
						return;
					}

					this.IsError = false;
					// Html mode sets only the HTML flag; Text and Speech set only the text flag.
					this.IsValidHtmlXsl = this.Mode == PreviewMode.Html;
					this.IsValidTextXsl = this.Mode == PreviewMode.Text || this.Mode == PreviewMode.Speech;

					if (this.Mode == PreviewMode.Speech)
					{
						this.Output = this.StripSsmlTags(xslResults.Result.Output);
					}
					else
					{
						this.Output = xslResults.Result.Output;
					}

					// Only non-empty HTML output is pushed into the browser; text output is
					// exposed through Output alone.
					if (!String.IsNullOrEmpty(this.Output) && this.IsValidHtmlXsl)
					{
						this.HtmlPreview.NavigateToString(this.Output);
					}
				}));
		}

		/// <summary>
		/// When the output contains a speak element, removes the span that starts at the first '&lt;'
		/// and ends just past the first '/&gt;', strips every closing speak
		/// tag, then parses the remainder as XML and returns the root's text content. Any
		/// exception, such as a remainder that is not well-formed XML, is logged and the raw output
		/// is returned unchanged.
		/// </summary>
		private string StripSsmlTags(string rawPreview)
		{
			try
			{
				string preview = rawPreview;
				if (preview.Contains("<speak"))
				{
					preview = rawPreview.Remove(rawPreview.IndexOf("<"), rawPreview.IndexOf("/>") + 2 - rawPreview.IndexOf("<")).Trim().Replace("</speak>", string.Empty).Trim();
				}

				return XDocument.Parse(preview).Root.Value;
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, WIN911ExceptionReason.Unknown, $"Error parsing following format : {rawPreview}");
			}

			return rawPreview;
		}

		private void PreviewButton_OnClick(object sender, RoutedEventArgs e)
		{
			this.PreviewPopup.IsOpen = true;
		}

		/// <summary>
		/// Raises INotifyPropertyChanged for the plain CLR values above; separate from the override
		/// that takes DependencyPropertyChangedEventArgs.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = this.PropertyChanged;
			handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}


		public static readonly DependencyProperty XmlProperty =
			DependencyProperty.Register("Xml", typeof(string), typeof(XslPreviewControl), new PropertyMetadata(AlarmXml));

		public static readonly DependencyProperty XslProperty =
			DependencyProperty.Register("Xsl", typeof(string), typeof(XslPreviewControl), new PropertyMetadata(_xsl));

		public static readonly DependencyProperty FixedSizeProperty =
			DependencyProperty.Register("FixedSize", typeof(bool), typeof(XslPreviewControl), new PropertyMetadata(false));

		public static readonly DependencyProperty ModeProperty =
			DependencyProperty.Register("Mode", typeof(PreviewMode), typeof(XslPreviewControl), new PropertyMetadata(PreviewMode.Text));

		public static readonly DependencyProperty IsSimpleFormatProperty =
			DependencyProperty.Register("IsSimpleFormat", typeof(bool), typeof(XslPreviewControl), new PropertyMetadata(false));

		public static readonly DependencyProperty SimpleFormatTextProperty =
			DependencyProperty.Register("FormatText", typeof(string), typeof(XslPreviewControl), new PropertyMetadata(string.Empty));

		public static readonly DependencyProperty OutputProperty =
			DependencyProperty.Register("Output", typeof(string), typeof(XslPreviewControl), new PropertyMetadata(null));

		/// <summary>
		/// Takes the browser out of LayoutRoot's children only while it is visible; a collapsed or
		/// hidden browser is left in place.
		/// </summary>
		internal void Dispose()
		{
			if (this.HtmlPreview != null && this.HtmlPreview.Visibility == Visibility.Visible)
			{
				this.LayoutRoot.Children.Remove(this.HtmlPreview);
			}
		}
	}
}
