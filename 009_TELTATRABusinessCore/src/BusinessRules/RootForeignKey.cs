using Csla;
using Csla.Core;
using Csla.Rules;
using System;
using System.Collections.Generic;
using System.Globalization;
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
    /// Rule to check if a property is unique or part of a combined key
    /// </summary>
    /// <typeparam name="TCollection">A concrete implementation of the target rule's parent type.</typeparam>
    /// <typeparam name="TObject">A concrete implementation of the target rule's child type.</typeparam>
    public class RootForeignKey<TCollection, TObject> : PropertyRuleAsync
        where TCollection : Win911ReadOnlyListBase<TCollection, TObject>
        where TObject : Win911ReadOnlyBase<TObject>
    {
        /// <summary>
        /// Setup the RootForeignKey rule and register the associated properties
        /// </summary>
        /// <param name="primaryProperty">The property being validated.</param>
        /// <param name="idProperty">The unique property being validated.</param>
        /// <param name="errorMessage">The result's message to display when the rule fails.</param>
        /// <param name="foreignKeys">A collection of additional IPropertyInfo's that need to be unique.</param>
        public RootForeignKey(IPropertyInfo primaryProperty, IPropertyInfo idProperty, string errorMessage = null, params IPropertyInfo[] foreignKeys) : base(primaryProperty)
        {
            this.CanExecute = true;

            if (this.InputProperties == null)
            {
                this.InputProperties = new List<IPropertyInfo>();
            }

            this.IdProperty = idProperty;

            this._errorMessage = errorMessage ?? this.ConstructErrorMessage(primaryProperty, foreignKeys);

            this.InputProperties.Add(primaryProperty);
            this.InputProperties.Add(this.IdProperty);

            // Setup the additional foreign key fields that needs to be checked
            foreach (var item in foreignKeys)
            {
                this.InputProperties.Add(item);
            }

            // Set the additional properties
            this.CanRunAsAffectedProperty = false;
            this.CanRunInCheckRules = true;
            this.CanRunOnServer = !this.IsAsync;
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
        /// Execute the RootForeignKey PropertyRule
        /// </summary>
        /// <param name="context">The rule's context, which contains information about the rule and allows 
        /// interaction with the server.</param>
        /// <returns></returns>
        protected override async Task ExecuteAsync(IRuleContext context)
        {
            await this.CheckRuleAsync(context);
        }

        /// <summary>
        /// Performs the main logic of the rule
        /// </summary>
        /// <param name="context">The rule context</param>
        /// <returns></returns>
        private async Task CheckRuleAsync(IRuleContext context)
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

                // Check if all of the foreign key fields are set
                var fieldsetCheck = !context.InputPropertyValues.Any(p => p.Key != this.IdProperty && object.Equals(p.Key.DefaultValue, p.Value));

                // Only check for duplicate if the foriegn keys are set
                if (fieldsetCheck)
                {
                    // primary property
                    var value = context.InputPropertyValues[this.PrimaryProperty];

                    // Query
                    var result = await Win911ReadOnlyListBase<TCollection, TObject>.SearchAsync(new SearchCriteria<TObject>(this.PrimaryProperty, value, "="));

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

            // List all of the foreign keys
            var foreignKeys = context.InputPropertyValues.Where(pair => !pair.Key.Equals(this.IdProperty)).ToList();

            var duplicates = collection.Where(t => t.Id != id).ToList();

            if (!duplicates.Any())
            {
                return;
            }

            // Check all foreign keys
            foreach (var foreignKey in foreignKeys)
            {
                var prop = typeof(TObject).GetProperty(foreignKey.Key.Name);

                if (prop == null)
                {
                    continue;
                }

                duplicates = duplicates.Where(item => prop.GetValue(item, BindingFlags.Public | BindingFlags.FlattenHierarchy, null, Array.Empty<object>(), CultureInfo.CurrentCulture).Equals(foreignKey.Value)).ToList();

                if (!duplicates.Any())
                {
                    return;
                }
            }

            if (duplicates.Any())
            {
                // add the error message result
                context.AddErrorResult(this.PrimaryProperty, this._errorMessage);
            }
        }

        /// <summary>
        /// Construct the error message for a not unique duplicate
        /// </summary>
        /// <param name="primaryProperty">Primary property</param>
        /// <param name="foreignKeys">Collection of foreign keys</param>
        /// <returns>The error message with its keys unsubstituted</returns>
        private string ConstructErrorMessage(IPropertyInfo primaryProperty, IEnumerable<IPropertyInfo> foreignKeys)
        {
            return string.Format(StringResources.Error_RootForeignKey_NotUnique, string.Join(StringResources.Message_ListSeperator, foreignKeys.Select(key => key.Name)), primaryProperty.Name);
        }

        /// <summary>
        /// Gets the id property
        /// </summary>
        public IPropertyInfo IdProperty { get; private set; }

        /// <summary>
        /// Whether the rule is set up and can run
        /// </summary>
        private bool CanExecute { get; set; }  
        
        /// <summary>
        /// The error message
        /// </summary>
        private readonly string _errorMessage;
    }
}
