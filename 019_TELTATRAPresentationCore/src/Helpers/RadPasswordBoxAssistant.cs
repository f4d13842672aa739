using System.Windows;
using Telerik.Windows.Controls;

namespace TELTATRA.PresentationCore.Helpers;

public static class RadPasswordBoxAssistant
{
    public static readonly DependencyProperty BoundPassword = DependencyProperty.RegisterAttached(
        "BoundPassword", typeof(string), typeof(RadPasswordBoxAssistant),
        new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

    public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached(
        "BindPassword", typeof(bool), typeof(RadPasswordBoxAssistant),
        new PropertyMetadata(default(bool), OnBindPasswordChanged));

    private static readonly DependencyProperty UpdatingPassword =
        DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool), typeof(RadPasswordBoxAssistant),
            new PropertyMetadata(false));

    private static void OnBoundPasswordChanged(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        if (d is not RadPasswordBox box)
        {
            return;
        }

        // only handle this event when the property is attached to a PasswordBox
        // and when the BindPassword attached property has been set to true
        if (GetBindPassword(box))
        {
            // avoid recursive updating by ignoring the box's changed event
            box.PasswordChanged -= HandlePasswordChanged;

            var newPassword = (string)e.NewValue;

            if (!GetUpdatingPassword(box))
            {
                box.Password = newPassword;
            }

            // update the handler to re-attach when the binding is updated
            box.PasswordChanged += HandlePasswordChanged;
        }
    }

    // Gets the Password bound to passed dependency object
    public static string GetBoundPassword(DependencyObject dp)
    {
        return (string)dp.GetValue(BoundPassword);
    }

    // Sets the bound Password on the passed dependency object
    // This will trigger an update of the PasswordBox password
    // value
    public static void SetBoundPassword(DependencyObject dp, string value)
    {
        dp.SetValue(BoundPassword, value);
    }

    private static void OnBindPasswordChanged(DependencyObject dp,
        DependencyPropertyChangedEventArgs e)
    {
        // when the BindPassword attached property is set on a PasswordBox,
        // start listening to its PasswordChanged event

        if (dp is not RadPasswordBox box)
        {
            return;
        }

        var wasBound = e.OldValue is true;
        //cast to bool
        var needToBind = e.NewValue is true;
        if (wasBound)
        {
            box.PasswordChanged -= HandlePasswordChanged;
        }

        if (needToBind)
        {
            box.PasswordChanged += HandlePasswordChanged;
        }
    }

    private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
    {
        var box = sender as RadPasswordBox;

        // set a flag to indicate that we're updating the password
        SetUpdatingPassword(box, true);
        // push the new password into the BoundPassword property
        SetBoundPassword(box, box.Password);
        SetUpdatingPassword(box, false);
    }

    public static void SetBindPassword(DependencyObject dp, bool value)
    {
        dp.SetValue(BindPassword, value);
    }

    public static bool GetBindPassword(DependencyObject dp)
    {
        return (bool)dp.GetValue(BindPassword);
    }

    private static bool GetUpdatingPassword(DependencyObject dp)
    {
        return (bool)dp.GetValue(UpdatingPassword);
    }

    private static void SetUpdatingPassword(DependencyObject dp, bool value)
    {
        dp.SetValue(UpdatingPassword, value);
    }
}
