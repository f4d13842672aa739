using System;
using System.Collections.Generic;
using TELTATRA.StringResourceCore.Resources;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace TELTATRA.BusinessCore.BusinessRules
{
    /// <summary>
    /// Rule that ensures that a property's value is equal to another.
    /// </summary>
    public class EqualTo : CommonBusinessRule
    {
        private IPropertyInfo CompareTo { get; set; }
        public string PrimaryPropertyName { get; set; }

        public EqualTo(IPropertyInfo primaryProperty, IPropertyInfo compareToProperty, string primaryPropertyName)
            : base(primaryProperty)
        {
            CompareTo = compareToProperty;
            InputProperties = new List<IPropertyInfo> { primaryProperty, compareToProperty };

            PrimaryPropertyName = primaryPropertyName;
        }

        /// <summary>
        /// Execute the rule logic.
        /// </summary>
        /// <param name="context">Rule execution context.</param>
        protected override void Execute(IRuleContext context)
        {
            //sets rule output (if desired) in the context.Result
            //use a method on context to add error or warning results

            var value = (IComparable)context.InputPropertyValues[PrimaryProperty];
            var toValue = (IComparable)context.InputPropertyValues[CompareTo];

            if (value == null ? toValue != null : value.CompareTo(toValue) != 0)
            {
                context.AddErrorResult(string.Format(StringResourceCore.Resources.StringResources.Error_MustBeTheSame, PrimaryPropertyName, CompareTo.FriendlyName));
            }
        }
    }

}
