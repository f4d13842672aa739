/*
 * Builds one T with its parameterless constructor and makes it the control's content, giving
 * subclasses typed access to it.
 */
using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Controls
{
	public abstract class TemplateControl<T> : UserControl where T : new()
	{
		protected T ContentControl { get; }

		protected TemplateControl()
		{
			this.ContentControl = new T();
			this.Content = this.ContentControl;
		}
	}
}
