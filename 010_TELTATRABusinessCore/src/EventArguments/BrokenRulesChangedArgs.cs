/*
 * Event data that reports which object's broken rules changed and what kind of object-tree change
 * caused it. Both values are fixed when the object is built.
 */
using System;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.EventArguments
{
    public class BrokenRulesChangedArgs : EventArgs
    {
        public IGetAllBrokenRules Item { get; }
        public ObjectTreeChangeType ChangeType { get; }

        public BrokenRulesChangedArgs(IGetAllBrokenRules item, ObjectTreeChangeType changeType)
        {
            Item = item;
            ChangeType = changeType;
        }

    }
}
