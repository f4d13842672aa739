// Stand-in for Telerik UI for WPF (not served here): the settings and results of RadWindow's predefined dialogs,
// the list of open RadWindows and the window helpers.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class DialogParameters
    {
        public ContentControl Owner { get; set; }

        public object Header { get; set; }

        public object Content { get; set; }

        public object OkButtonContent { get; set; }

        public object CancelButtonContent { get; set; }

        public Style ContentStyle { get; set; }

        public Style WindowStyle { get; set; }

        /// <summary>Called when the dialog closes.</summary>
        public EventHandler<WindowClosedEventArgs> Closed { get; set; }
    }

    public class WindowClosedEventArgs : EventArgs
    {
        public bool? DialogResult { get; set; }
    }

    public sealed class RadWindowManager
    {
        private readonly List<RadWindow> _windows = new List<RadWindow>();

        public static RadWindowManager Current { get; } = new RadWindowManager();

        /// <summary>The RadWindows that are open, in the order they were opened.</summary>
        public IList<RadWindow> GetWindows()
        {
            return _windows.ToArray();
        }

        internal void Add(RadWindow window) => _windows.Add(window);

        internal void Remove(RadWindow window) => _windows.Remove(window);
    }

    public static class ParentOfTypeExtensions
    {
        /// <summary>The nearest ancestor of type <typeparamref name="T"/> in the visual or logical tree.</summary>
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = GetParent(element);
            while (parent != null)
            {
                if (parent is T found)
                {
                    return found;
                }
                parent = GetParent(parent);
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                var visualParent = VisualTreeHelper.GetParent(element);
                if (visualParent != null)
                {
                    return visualParent;
                }
            }
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
