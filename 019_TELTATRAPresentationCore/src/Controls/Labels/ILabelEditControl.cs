/*
 * A control that edits a set of labels: it reads them and adds or removes one at a time.
 */
using System;
using System.Collections.Generic;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.PresentationCore.Controls.Labels
{
    public interface ILabelEditControl
    {
        IEnumerable<ILabel> Labels { get; }
        void AddLabel(ILabel label);
        void RemoveLabel(ILabel label);
    }
}
