// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not served here): the behaviours attached to an object.
using System.Collections.ObjectModel;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public static class Interaction
    {
        private static readonly DependencyProperty ShadowBehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction),
                new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(ShadowBehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(ShadowBehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }

    /// <summary>The behaviours of one object; adding one attaches it.</summary>
    public sealed class BehaviorCollection : Collection<Behavior>
    {
        internal BehaviorCollection(DependencyObject associatedObject)
        {
            AssociatedObject = associatedObject;
        }

        public DependencyObject AssociatedObject { get; }

        /// <summary>
        /// Only insertion attaches. A removed behavior stays attached and a replaced one is never
        /// attached, whereas the library's collection detaches behaviors that are removed.
        /// </summary>
        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(AssociatedObject);
        }
    }
}
