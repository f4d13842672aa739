/*
 * Fills a LocalHelpLabel from the metadata of the named property of T: the label text is the
 * property's display name, the tooltip its description.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using Microsoft.Xaml.Behaviors;
using TELTATRA.PresentationCore.Controls;

namespace TELTATRA.PresentationCore.Behaviors
{
    /// <summary>
    /// Setting BoundPropertyName calls Apply at once, and OnAttached calls it again, so the label
    /// is filled by whichever comes last, the name or the attach.
    /// </summary>
    public class HelpLabelBehavior<T> : Behavior<LocalHelpLabel<T>>
    {
        private string _boundPropertyName;

        public string BoundPropertyName
        {
            get => _boundPropertyName;
            set
            {
                _boundPropertyName = value;
                Apply();
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Apply();
        }

        private void Apply()
        {
            if (AssociatedObject == null || string.IsNullOrEmpty(_boundPropertyName))
            {
                return;
            }

            // GetProperty looks up a public property by this name. A name with no such property
            // gives null, so the text falls back to the name itself and the tooltip to null.
            var property = typeof(T).GetProperty(_boundPropertyName);
            var display = property?.GetCustomAttribute<DisplayAttribute>();
            // The text comes from DisplayAttribute's name, else from DisplayNameAttribute, else
            // from the raw name. For example, a property Port with neither attribute shows "Port".
            AssociatedObject.SetText(display?.GetName() ?? property?.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? _boundPropertyName);
            AssociatedObject.SetToolTipVM(new MetaViewModel
            {
                TooltipText = display?.GetDescription() ?? property?.GetCustomAttribute<DescriptionAttribute>()?.Description
            });
        }
    }
}
