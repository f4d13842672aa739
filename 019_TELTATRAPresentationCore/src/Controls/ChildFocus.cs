/*
 * Moves keyboard focus onto one child element that a subclass picks through SetAutoFocusChild.
 * That method moves the event subscriptions from the previous child to the new one. When the child
 * gets a non-null data context, it is focused at once if it is visible and enabled; otherwise
 * focus is marked pending. Later visibility or enabled changes retry the focus while it is
 * pending, or when the child held focus at the moment it was disabled. When focus lands on a
 * TextBox, the caret is moved to the end of its text.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Controls
{
    public abstract class ChildFocus : UserControl
    {
        /// <summary>
        /// Set when focus could not be given, either because the child was not focusable at a data
        /// context change or because Focus() returned false; cleared only by a successful
        /// FocusElement.
        /// </summary>
        private bool _isPendingFocus;
        /// <summary>
        /// Captured only when the child becomes disabled, so re-enabling can hand focus back to a
        /// child that had it.
        /// </summary>
        private bool _wasFocused;
        private FrameworkElement _uiElement;

        public bool CanFocus
        {
            // Both conditions must hold; a visible but disabled child, for example, cannot take
            // focus.
            get { return _uiElement.IsVisible && _uiElement.IsEnabled; }
        }

        private void HandleUiElementIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!_uiElement.IsEnabled)
            {
                // Records focus before returning, because a disabled child cannot be focused now
                // anyway.
                _wasFocused = _uiElement.IsFocused;
                return;
            }
            if (CanFocus)
            {
                if (_isPendingFocus || _wasFocused)
                {
                    FocusElement();
                }
            }
        }

        private void HandleUiElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (CanFocus)
            {
                if (_isPendingFocus || _wasFocused)
                {
                    FocusElement();
                }
            }
        }

        /// <summary>
        /// A new, non-null data context is the trigger for auto-focus; visibility and enabled
        /// changes only retry it.
        /// </summary>
        private void HandleUiElementDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //the context has been cleared so just return.
            if ((_uiElement.DataContext == null))
                return;

            if (CanFocus)
            {
                FocusElement();
            }
            else
            {
                // Deferred until the next visibility or enabled change makes the child focusable.
                _isPendingFocus = true;
            }
        }
        private void FocusElement()
        {
            var focusSucceeded = _uiElement.Focus();
            if (focusSucceeded)
            {
                if (_uiElement is TextBox textBox)
                {
                    //after focusing the textBox set the cursor to the end of the text.
                    textBox.SelectionStart = textBox.Text.Length;
                }
            }
            // A false result from Focus() keeps focus pending, so the next visibility or enabled
            // change tries again.
            _isPendingFocus = !focusSucceeded;
        }

        protected void SetAutoFocusChild(FrameworkElement uiElement)
        {
            //detach from the current element first.
            DetachEventHandlers();
            // The assignment must follow DetachEventHandlers, which nulls the field; passing null
            // just leaves no child attached.
            _uiElement = uiElement;
            AttachEventHandlers();
        }
        private void AttachEventHandlers()
        {
            //if the object is null just return
            if (_uiElement == null)
                return;

            //attach all the events.
            _uiElement.DataContextChanged += HandleUiElementDataContextChanged;
            _uiElement.IsVisibleChanged += HandleUiElementIsVisibleChanged;
            _uiElement.IsEnabledChanged += HandleUiElementIsEnabledChanged;
        }

        private void DetachEventHandlers()
        {
            if (_uiElement == null)
                return;

            _uiElement.DataContextChanged -= HandleUiElementDataContextChanged;
            _uiElement.IsVisibleChanged -= HandleUiElementIsVisibleChanged;
            _uiElement.IsEnabledChanged -= HandleUiElementIsEnabledChanged;
            // Clearing the field here lets a later Detach call return early instead of
            // unsubscribing twice.
            _uiElement = null;
        }
    }
}
