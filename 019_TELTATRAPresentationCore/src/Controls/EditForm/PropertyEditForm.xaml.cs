/*
 * Closes the RadWindow that hosts this form, setting its dialog result to true from the OK button
 * and false from Cancel.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace TELTATRA.PresentationCore.Controls.EditForm;

public partial class PropertyEditForm : UserControl
{
    public PropertyEditForm()
    {
        InitializeComponent();

        OkButton.Click += (o, e) => CloseWindow(true);
        CancelButton.Click += (o, e) => CloseWindow(false);
    }

    private void CloseWindow(bool result)
    {
        var window = RadWindow.GetParentRadWindow(this);
        // The result is set before Close so that whoever opened the window can read which button
        // closed it.
        window.DialogResult = result;
        window.Close();
    }
}
