/*
 * Gives a name for an item that is passed as a plain object.
 */
using System;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IItemName
    {
        string GetItemName(object item);
    }
}
