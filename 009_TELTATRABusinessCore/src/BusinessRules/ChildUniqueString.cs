using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using Csla.Rules;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.BusinessRules
{
    /// <summary>
    /// Value must be unique for children of a parent business object.
    /// </summary>
    public class ChildUniqueString : BusinessRule
    {
        public string PrimaryPropertyName{ get; set; }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ChildUniqueString"/> class.
        /// </summary>
        /// <param name="primaryProperty">The primary property.</param>
        /// <param name="primaryPropertyName">the name of primary property for user viewing</param>
        public ChildUniqueString(IPropertyInfo primaryProperty, string primaryPropertyName)
            : base(primaryProperty)
        {
            if (this.InputProperties == null)
                this.InputProperties = new List<IPropertyInfo>();

            InputProperties.Add(primaryProperty);

            PrimaryPropertyName = primaryPropertyName;
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Executes the check for a unique value.
        /// </summary>
        /// <param name="context"></param>
        protected override void Execute(IRuleContext context)
        {
            var value = context.InputPropertyValues[PrimaryProperty] as string;
            if (value == null)
                return;

            BusinessBase bo = context.Target as BusinessBase;

            //Collection parent is stored within the businessbase context (CSLA 4.1)
            var parentCollection = bo?.Parent as System.Collections.IEnumerable;
            if (parentCollection == null)
                return;

            foreach (var item in parentCollection)
            {
                var itemValue = (string)ReadProperty(item, PrimaryProperty);
                if (string.Equals(value.Trim(), itemValue?.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    if (item != bo)
                        context.AddErrorResult(PrimaryProperty, string.Format(StringResources.Error_ValueMustBeUnique,PrimaryPropertyName));
            }
        }

        #endregion Methods
    }
}
