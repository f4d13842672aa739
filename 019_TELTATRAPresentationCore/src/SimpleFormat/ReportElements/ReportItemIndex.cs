/*
 * Report element node whose primary property path is "Index", keyed by a fixed marker string.
 */
using System;

namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements
{
    public class ReportItemIndex : XsltNodes.ValueBasedNode
    {
        public override string PrimaryPropertyPath { get; } = "Index";

        public static string Key { get; } = "[[[Report Item Index]]]";

        /// <summary>
        /// Every instance passes the same static Key to the base constructor.
        /// </summary>
        public ReportItemIndex()
            : base(Key)
        {
        }
    }
}
