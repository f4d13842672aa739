using Csla;
using Csla.Core;
using Csla.Rules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.SearchCriteria;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.BusinessRules
{
    /// <summary>
    /// Rule to check if an int property is unique in the main collection
    /// Using this on non-root objects will trigger the wrong result.
    /// Use RootForeignKey rule instead for non-root objects.
    /// </summary>
    /// <typeparam name="TCollection">A concrete implementation of the target rule's parent type.</typeparam>
    /// <typeparam name="TObject">A concrete implementation of the target rule's child type.</typeparam>
    public class RootUniqueInt<TCollection, TObject> : PropertyRuleAsync
        where TCollection : Win911ReadOnlyListBase<TCollection, TObject>
        where TObject : Win911ReadOnlyBase<TObject>
    {
        /// <summary>
        /// Setup RootUniqueInt rule and register associated properties
        /// </summary>
        /// <param name="primaryProperty">Property to evaluate</param>
        /// <param name="idProperty">The id associated with the property. This allows the calling
        /// object to check that the resulting object is the same object as the one calling the rule.</param>
        /// <param name="primaryPropertyName">The name of the property being evaluated.</param>
        /// <param name="matchType">Seterrity of the rule: Error, Warning, Information. Used to match the intended
        /// severity level of the rule when it fails, and to signify that the rule needs to display a custom message
        /// for each rule.
        /// </param>
        public RootUniqueInt(IPropertyInfo primaryProperty, IPropertyInfo idProperty, string primaryPropertyName, LogType matchType = LogType.Error) : base(primaryProperty)
        {
            this.CanExecute = true;

            if (primaryProperty.Type != typeof(int))
            {
                this.CanExecute = false;
                throw new NotSupportedException($"Property type [{primaryProperty.Type.Name}] is not supported - only integer types can be used.");
            }

            if (this.InputProperties == null)
            {
                this.InputProperties = new List<IPropertyInfo>();
            }

            this.IdProperty = idProperty;
            this.DefaultValue = 0;
            this.PrimaryPropertyName = primaryPropertyName;

            try
            {
                this.InputProperties.Add(primaryProperty);
                this.InputProperties.Add(this.IdProperty);
            }
            catch (Exception ex)
            {
                this.CanExecute = false;
                Logger.LogException(ex);
            }

            this.CanRunAsAffectedProperty = false;
            this.CanRunInCheckRules = true;

            this.CanRunOnServer = !this.IsAsync;

            this.MatchType = matchType;
        }

        /// <summary>
        /// Setup RootUniqueInt rule and register associated properties
        /// </summary>
        /// <param name="primaryProperty">Property to evaluate</param>
        /// <param name="idProperty">The id associated with the property. This allows the calling
        /// object to check that the resulting object is the same object as the one calling the rule.</param>
        /// <param name="primaryPropertyName">The name of the property being evaluated.</param>
        /// <param name="defaultValue">Set the default value so this rule does not run when the default value is set</param>
        /// <param name="matchType">Seterrity of the rule: Error, Warning, Information. Used to match the intended
        /// severity level of the rule when it fails, and to signify that the rule needs to display a custom message
        /// for each rule.
        /// </param>
        public RootUniqueInt(IPropertyInfo primaryProperty, IPropertyInfo idProperty, string primaryPropertyName, int defaultValue, LogType matchType = LogType.Error) : this(primaryProperty, idProperty, primaryPropertyName, matchType)
        {
            this.DefaultValue = defaultValue;
        }

        /// <summary>
        /// Gets a value indicating whether the value of this rule is independent and does
        /// not need to be called when the properties it is associated with are changed.
        /// This will also only run on the client.
        /// </summary>
        public sealed override bool IsAsync
        {
            get => ApplicationContext.ExecutionLocation != ApplicationContext.ExecutionLocations.Server;
            protected set => base.IsAsync = value;
        }

        /// <summary>
        /// Gets the id property
        /// </summary>
        public IPropertyInfo IdProperty { get; private set; }

        /// <summary>
        /// The match type property
        /// </summary>
        public LogType MatchType { get; set; }
        
        /// <summary>
        /// Default value
        /// </summary>
        public int DefaultValue { get; set; }
        
        /// <summary>
        /// The primary property name
        /// </summary>
        public string PrimaryPropertyName { get; set; }
        
        /// <summary>
        /// Current value if applicable
        /// </summary>
        private int CurrentValue { get; set; }

        /// <summary>
        /// Whether the rule is set up and can run
        /// </summary>
        private bool CanExecute { get; set; }  


        /// <summary>
        /// Execute the RootUniqueInt PropertyRule
        /// </summary>
        /// <param name="context">The rule's context, which contains information about the rule and allows 
        /// interaction with the server.</param>
        /// <returns></returns>
        protected override async Task ExecuteAsync(IRuleContext context)
        {
            await this.RunRuleAsync(context);
        }

        /// <summary>
        /// Performs the main logic of the rule
        /// </summary>
        /// <param name="context">The rule context</param>
        /// <returns></returns>
        private async Task RunRuleAsync(IRuleContext context)
        {
            if (!this.CanExecute)
            {
                // Log exception
                Logger.Log(LogType.Error, LogCode.NotSetup, $"The {this.GetType().Name} rule for the object '{typeof(TObject).Name}' with primary property '{this.PrimaryProperty.Name}' is invalid and can not be run.");
                context.Complete();
                return;
            }

            try
            {
                await base.ExecuteAsync(context);

                // Get the old and new values
                this.CurrentValue = (int)context.InputPropertyValues[this.PrimaryProperty];

                // Get the value the user is changing this property to
                var currentValue = context.InputPropertyValues[this.PrimaryProperty];

                if ((int)currentValue != this.DefaultValue 
                    && !context.InputPropertyValues.Any(p => p.Key != this.IdProperty && object.Equals(p.Key.DefaultValue, p.Value)))
                {
                    // Query
                    var result = await Win911ReadOnlyListBase<TCollection, TObject>.SearchAsync(new SearchCriteria<TObject>(this.PrimaryProperty, currentValue, "="));

                    if (result.Succeeded)
                    {
                        this.CheckForDuplicate(context, result.Result);
                    }
                }
            }
            catch (Exception ex)
            {
                // Log exception
                Logger.LogException(ex);
                context.AddErrorResult(ex.ToDebugString(), true);
            }

            // Stop running whatever we are doing
            context.Complete();
        }

        /// <summary>
        /// Finds duplicates in the collection
        /// </summary>
        /// <param name="context">The rule context</param>
        /// <param name="collection">The collection of items to check for duplicates</param>
        private void CheckForDuplicate(IRuleContext context, TCollection collection)
        {
            if (collection == null || !collection.Any())
            {
                return;
            }

            // current id
            var id = (Guid)context.InputPropertyValues[this.IdProperty];
            var value = (int)context.InputPropertyValues[this.PrimaryProperty];

            var duplicates = collection.Where(item => !item.Id.Equals(id) && object.Equals(item.GetType().GetProperty(this.PrimaryProperty.Name).GetValue(item), value));

            if (!duplicates.Any())
            {
                return;
            }

            switch (this.MatchType)
            {
                case LogType.Error:
                    context.AddErrorResult(this.PrimaryProperty, string.Format(StringResources.Error_MustBeUnique, this.PrimaryPropertyName));
                    break;

                case LogType.Warning:
                    int count = duplicates.Count();
                    context.AddWarningResult(this.PrimaryProperty, string.Format(StringResources.Warning_ValueAlreadyInUseBy, 
                        this.PrimaryPropertyName, 
                        value, 
                        count, 
                        count > 1 ? StringResources.Message_Objects : StringResources.Message_Object));
                    break;

                default:
                    context.AddInformationResult(this.PrimaryProperty, string.Format(StringResources.Warning_ValueAlreadyInUse, this.PrimaryPropertyName, value));
                    break;
            }
        }

        /// <summary>
        /// Check if the property exists in the item being checked
        /// </summary>
        /// <param name="obj">The object returned by the collection</param>
        /// <returns>Bool if the property matches</returns>
        private bool DoCompare(object obj)
        {
            if (obj.GetType() != typeof(int))
            {
                return false;
            }

            return this.CurrentValue == (int)obj;
        }
    }
}
