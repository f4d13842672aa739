using System.Collections.Generic;
using Csla.Core;
using Csla.Rules;

namespace TELTATRA.BusinessCore.BusinessRules
{
    /// <summary>
    /// AlwaysValid
    /// </summary>
    public class AlwaysValid : Csla.Rules.BusinessRule
    {
        /// <summary>
        /// Indicates if this rule will be run asynchronously or not.
        /// </summary>
        public override bool IsAsync { get { return true; } protected set { base.IsAsync = value; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlwaysValid"/> class.
        /// </summary>
        /// <param name="primaryProperty">The primary property.</param>
        public AlwaysValid(IPropertyInfo primaryProperty)
            : base(primaryProperty)
        {
            if (this.InputProperties == null)
                this.InputProperties = new List<IPropertyInfo>();

            InputProperties.Add(primaryProperty);
        }

        /// <summary>
        /// no check
        /// </summary>
        protected override void Execute(IRuleContext context)
        {
            base.Execute(context);
            context.Complete();
        }
    }
}
