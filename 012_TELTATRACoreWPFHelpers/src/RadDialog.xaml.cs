/*
 * Modal message dialog: the static Show methods create an instance, copy the message, caption,
 * owner and button captions onto it, block in ShowDialog, and return the Result that a button
 * handler recorded. The window is its own DataContext, so the template triggers bound to Buttons
 * and DialogImage decide which buttons and which glyph appear. Button captions are static and read
 * by the markup through x:Static, so each call to the full Show overload replaces them for every
 * later dialog.
 */
using Telerik.Windows.Controls;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using TELTATRA.Core.WPF.Resources;

namespace TELTATRA.Core.WPF.Helpers
{
    /// <summary>
    /// Interaction logic for RadDialog.xaml
    /// </summary>
    public partial class RadDialog : RadWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered as an attached property but read and written through the instance wrappers
        /// below. It defaults to OK, so a dialog with no Buttons set shows only the OK button.
        /// </summary>
        public static readonly DependencyProperty ButtonsProperty =
            DependencyProperty.RegisterAttached("Buttons", typeof(MessageBoxButton), typeof(RadDialog),
                new PropertyMetadata(MessageBoxButton.OK, OnButtonsChanged));

#pragma warning disable SA1600
        /// <summary>
        /// Defaults to Exclamation, which the glyph style draws as "!".
        /// </summary>
        public static readonly DependencyProperty DialogImageProperty =
#pragma warning restore SA1600
            DependencyProperty.RegisterAttached("DialogImage", typeof(MessageBoxImage), typeof(RadDialog),
                new PropertyMetadata(MessageBoxImage.Exclamation, OnDialogImageChanged));

        /// <summary>
        /// Captions are static and shared by all dialogs. Show overwrites the Yes, No and Cancel
        /// captions on every call, while the OK caption keeps its resource value.
        /// </summary>
        public static string YesBtnCaption { get; set; } = CoreStrings.Label_Yes;

        public static string NoBtnCaption { get; set; } = CoreStrings.Label_No;

        public static string OkBtnCaption { get; set; } = CoreStrings.Label_Ok;
        public static string CancelBtnCaption { get; set; } = CoreStrings.Label_Cancel;

        public MessageBoxButton Buttons
        {
            get
            {
                return (MessageBoxButton)GetValue(ButtonsProperty);
            }

            // Raises PropertyChanged as well as setting the dependency property, so bindings on
            // the DataContext (this window) re-evaluate the button triggers.
            set
            {
                SetValue(ButtonsProperty, value);
                this.OnPropertyChanged("Buttons");
            }
        }

        public MessageBoxImage DialogImage
        {
            get
            {
                return (MessageBoxImage)GetValue(DialogImageProperty);
            }

            set
            {
                SetValue(DialogImageProperty, value);
                this.OnPropertyChanged("DialogImage");
            }
        }

        /// <summary>
        /// Stays at MessageBoxResult.None unless a button handler sets it, so closing the window
        /// any other way makes Show return None.
        /// </summary>
        public MessageBoxResult Result { get; set; }

        private static void OnButtonsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void OnDialogImageChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }

        public RadDialog()
        {
            this.InitializeComponent();
            // The markup binds to Buttons and DialogImage on this instance, so the window must be
            // its own DataContext before the initializer in Show sets them.
            this.DataContext = this;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.OK;
            // OK and Yes close with DialogResult true, and No and Cancel below close with false.
            // Result keeps the exact button pressed.
            this.DialogResult = true;
            this.Close();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Yes;
            this.DialogResult = true;
            this.Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.No;
            this.DialogResult = false;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Cancel;
            this.DialogResult = false;
            this.Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public static MessageBoxResult Show(
            ContentControl ctrlOwner,
            string strMessage,
            string strCaption = null,
            MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage image = MessageBoxImage.Exclamation,
            string yesButtonCaption = "Yes",
            string noButtonCaption = "No",
            string cancelButtonCaption = "Cancel")
        {
            try
            {
                var msgBox = new RadDialog
                {
                    DialogImage = image,
                    Buttons = button,
                };
                // These assignments change the static captions for all dialogs from now on, not
                // only for this one.
                YesBtnCaption = yesButtonCaption;
                NoBtnCaption = noButtonCaption;
                CancelBtnCaption = cancelButtonCaption;
                if (strCaption != null)
                {
                    // With a null caption the window keeps its default header.
                    msgBox.Header = strCaption;
                }

                msgBox.txtMessage.Text = strMessage;
                if (ctrlOwner != null)
                {
                    msgBox.Owner = ctrlOwner;
                }

                // Blocks until a button handler, or any other close, ends the dialog.
                msgBox.ShowDialog();
                return msgBox.Result;
            }
#pragma warning disable CC0004 // Catch block cannot be empty
            catch (Exception ex)
#pragma warning restore CC0004 // Catch block cannot be empty
            {
                // Any failure while building or showing the dialog is traced and reported as
                // MessageBoxResult.None, the same value as closing without a button.
                System.Diagnostics.Trace.TraceError(ex.ToString());
                return MessageBoxResult.None;
            }
        }

        /// <summary>
        /// Shows a simple message box
        /// </summary>
        /// <param name="strMessage">The message to display</param>
        /// <param name="strCaption">An optional caption for the box</param>
        public static void Show(string strMessage, string strCaption = null)
        {
            // Forwards with no owner, an OK button and the Exclamation glyph. The result is
            // discarded.
            Show(null, strMessage, strCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation, CoreStrings.Label_Yes, CoreStrings.Label_No, CoreStrings.Label_Cancel);
        }

        /// <summary>
        /// Shows a custom message box
        /// </summary>
        /// <param name="strMessage">Message to display</param>
        /// <param name="strCaption">Caption to display</param>
        /// <param name="button">Preset button style</param>
        public static void Show(string strMessage, string strCaption, MessageBoxButton button)
        {
            Show(null, strMessage, strCaption, button, MessageBoxImage.Exclamation, CoreStrings.Label_Yes, CoreStrings.Label_No, CoreStrings.Label_Cancel);
        }

        /// <summary>
        /// Shows a custom message box
        /// </summary>
        /// <param name="strMessage">Message to display</param>
        /// <param name="strCaption">Caption to display</param>
        /// <param name="button">Preset Button Style</param>
        /// <param name="image">Preset Message Boxp Image</param>
        /// <returns>The MessageBox result</returns>
        public static MessageBoxResult Show(string strMessage, string strCaption, MessageBoxButton button, MessageBoxImage image)
        {
            return Show(null, strMessage, strCaption, button, image, CoreStrings.Label_Yes, CoreStrings.Label_No, CoreStrings.Label_Cancel);
        }
    }
}
