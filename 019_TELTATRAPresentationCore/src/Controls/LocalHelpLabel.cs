/*
 * Label control that fills its template from metadata for a named property of T, through a
 * HelpLabelBehavior attached to the label. The behaviour is given the property name through
 * Content and calls back into SetText and SetToolTipVM to fill in the label text and attach an
 * ExpandingTooltip below the label.
 */
using System;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.PresentationCore.Behaviors;

namespace TELTATRA.PresentationCore.Controls
{
    /// <summary>
    /// Provides unified resource driven help label template.
    /// </summary>
    public abstract class LocalHelpLabel<T> : TemplateControl<LocalHelpLabelTemplate>
    {
        /// <summary>
        /// Backing store for the help label behavior specific to <typeparamref name="T"/>.
        /// </summary>
        private readonly HelpLabelBehavior<T> _helpLabelBehavior;

        /// <inheritdoc />
        protected LocalHelpLabel()
        {
            _helpLabelBehavior = new HelpLabelBehavior<T>();
            // Attaching the behaviour in the constructor means every instance is wired up before
            // XAML sets Content.
            Interaction.GetBehaviors(this).Add(_helpLabelBehavior);
        }

        /// <summary>
        /// Specifies the name of the property to which the metadata should be bound.
        /// </summary>
        public string Content
        {
            // Content is the bound property's name, not the displayed text; the text comes from
            // SetText.
            get => _helpLabelBehavior.BoundPropertyName;
            set => _helpLabelBehavior.BoundPropertyName = value;
        }

        /// <summary>
        /// Sets the text content of the label.
        /// </summary>
        /// <param name="text">The text to set the label's content to.</param>
        internal void SetText(string text)
        {
            // Writes into the template's ContentDisplay label.
            ContentControl.ContentDisplay.Content = text;
        }

        /// <summary>
        /// Root <see cref="Viewbox"/> for the template.
        /// </summary>
        protected Viewbox Root { get; set; }

        /// <summary>
        /// Sets the hover data for the help label.
        /// </summary>
        /// <param name="tooltipVM">Finalized <see cref="MetaViewModel"/> for the property being bound.</param>
        internal void SetToolTipVM(MetaViewModel tooltipVM)
        {
            try
            {
                // The tooltip content binds to the metadata view model, which supplies
                // TooltipText.
                var expandingToolTip = new ExpandingTooltip
                {
                    DataContext = tooltipVM
                };
                // Blank tooltip text leaves the tooltip unchanged. A null view model throws here
                // and is caught and logged below.
                if (string.IsNullOrWhiteSpace(tooltipVM.TooltipText))
                {
                    return;
                }
                ToolTipService.SetPlacement(this, System.Windows.Controls.Primitives.PlacementMode.Bottom);
                ToolTipService.SetToolTip(this, expandingToolTip);
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so a bad metadata entry costs only the
                // tooltip, not the label.
                Logger.LogException(ex, 0, 903);
            }
        }
    }
}
