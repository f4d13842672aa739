/*
 * A document inline that shows an AttributeTemplate sized to its content and keeps the attribute
 * key. Remove handlers live in a plain list rather than a delegate. Through
 * CreateNewElementInstance and CopyPropertiesFromOverride, this lets each clone get its own
 * template while keeping the same subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows.Documents.Model;
using TELTATRA.BusinessCore.EventArguments;

namespace TELTATRA.PresentationCore.Controls.RichText;

/// <summary>
/// An <see cref="InlineUIContainer"/> that is capable of holding <see cref="TELTATRA.BusinessCore.SimpleFormat.Attribute"/> instances.
/// </summary>
public class AttributeInlineContainer : InlineUIContainer
{
    /// <summary>
    /// The key for the underlying <see cref="TELTATRA.BusinessCore.SimpleFormat.Attribute"/>.
    /// </summary>
    public string? Key { get; private set; }

    /// <summary>
    /// The text for the underlying <see cref="TELTATRA.BusinessCore.SimpleFormat.Attribute"/>.
    /// </summary>
    public string Text => _template.TextLabel.Text;

    private readonly AttributeTemplate _template = new AttributeTemplate();

    /// <summary>
    /// Backing store for the Remove event; a handler added twice is stored and invoked twice.
    /// </summary>
    private readonly List<EventHandler<EventArgs<AttributeInlineContainer>>> _removeHandlers = new List<EventHandler<EventArgs<AttributeInlineContainer>>>();

    /// <summary>
    /// Used only for clone operations.
    /// </summary>
    private AttributeInlineContainer()
    {
        
    }

    /// <summary>
    /// Creates a container for the the given <paramref name="key"/> and <paramref name="text"/>.
    /// </summary>
    public AttributeInlineContainer(string key, string text)
    {
        Setup(key, text);
    }

    /// <summary>
    /// Called from the public constructor or, for clones, from CopyPropertiesFromOverride.
    /// </summary>
    private void Setup(string? key, string text)
    {
        Key = key;
        _template.RemoveButton.Click += HandleRemoveButtonClick;

        _template.TextLabel.Text = text;

        // Measuring against unbounded space makes the template report its natural size, which
        // becomes the inline's Width and Height. The remove button is Hidden, not Collapsed, so
        // its space is included.
        _template.Measure(new Size(double.MaxValue, double.MaxValue));

        Size desiredSize = _template.DesiredSize;

        Width = desiredSize.Width;
        Height = desiredSize.Height;

        UiElement = _template;
    }

    public event EventHandler<EventArgs<AttributeInlineContainer>>? Remove
    {
        add
        {
            _removeHandlers.Add(value);
        }
        remove
        {
            // Removing a handler that was never added does nothing.
            _removeHandlers.Remove(value);
        }
    }

    private void HandleRemoveButtonClick(object sender, RoutedEventArgs e)
    {
        // Iterates a snapshot, so a handler may unsubscribe during the call without breaking the
        // loop.
        foreach (EventHandler<EventArgs<AttributeInlineContainer>>? handler in _removeHandlers.ToList())
        {
            handler(this, new EventArgs<AttributeInlineContainer>(this));
        }
    }

    /// <summary>
    /// Can CTRL+C / CTRL+V the containers in a <see cref="Telerik.Windows.Controls.RadRichTextBox"/>.
    /// </summary>
    public override bool IsCopyable => true;

    protected override DocumentElement CreateNewElementInstance()
    {
        return new AttributeInlineContainer();
    }

    /// <summary>
    /// Ensures that duplications of the <see cref="AttributeInlineContainer"/> or <see cref="Telerik.Windows.Controls.RadRichTextBox"/> have different
    /// instances of <see cref="AttributeTemplate"/>.
    /// </summary>
    /// <param name="fromElement"></param>
    protected override void CopyPropertiesFromOverride(DocumentElement fromElement)
    {
        AttributeInlineContainer other = (AttributeInlineContainer)fromElement;

        // Reuses the source's shown text instead of resolving the key again, and builds a new
        // template for this clone.
        Setup(other.Key, other.Text);

        // The clone gets its own list holding the same handlers, so its remove button still
        // reaches the format provider. Unsubscribing on one copy later leaves the other untouched.
        foreach (EventHandler<EventArgs<AttributeInlineContainer>>? handle in other._removeHandlers)
        {
            _removeHandlers.Add(handle);
        }
    }
}
