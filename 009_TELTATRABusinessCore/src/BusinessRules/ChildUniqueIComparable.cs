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
    public class ChildUniqueIComparable : BusinessRule
    {
        #region Properies

        /// <summary>
        /// Gets/Sets PrimaryPropertyName
        /// </summary>
        public string PrimaryPropertyName { get; set; }

        #endregion Properties

        #region Constructeur

        /// <summary>
        /// Initializes a new instance of the <see cref="ChildUniqueIComparable"/> class.
        /// </summary>
        /// <param name="primaryProperty">The primary property.</param>
        public ChildUniqueIComparable(IPropertyInfo primaryProperty, string primaryPropertyName)
            : base(primaryProperty)
        {
            if (this.InputProperties == null)
                this.InputProperties = new List<IPropertyInfo>();

            InputProperties.Add(primaryProperty);

            PrimaryPropertyName = primaryPropertyName;
        }

        #endregion Constructeur

        #region Méthodes privées

        /// <summary>
        /// Executes the check for a unique value.
        /// </summary>
        /// <param name="context"></param>
        protected override void Execute(IRuleContext context)
        {
            var value = context.InputPropertyValues[PrimaryProperty] as IComparable;

            if (value == null)
                return;

            BusinessBase bo = context.Target as BusinessBase;

            //Collection parent is stored within the businessbase context (CSLA 4.1)
            var parentCollection = bo?.Parent as System.Collections.IEnumerable;
            if (parentCollection == null)
                return;

            foreach (var item in parentCollection)
            {
                var itemValue = ReadProperty(item, PrimaryProperty) as IComparable;
                //null test is performed above
                if (value.CompareTo(itemValue) == 0)
                    if (item != bo)
                        context.AddErrorResult(PrimaryProperty, string.Format(StringResources.Error_ValueMustBeUnique,PrimaryPropertyName));
            }
        }

        #endregion Méthodes privées
    }
}
