using Csla.Core;
using Csla.Rules;
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Rule to check if a string property is unique in the main collection
    /// Using this on non-root objects will trigger the wrong result.
    /// Use RootForeignKey rule instead for non-root objects.
    /// </summary>
    /// <typeparam name="TCollection">A concrete implementation of the target rule's parent type.</typeparam>
    /// <typeparam name="TObject">A concrete implementation of the target rule's child type.</typeparam>
    public class RootUniqueString<TCollection, TObject> : PropertyRuleAsync
        where TCollection : Win911ReadOnlyListBase<TCollection, TObject>
        where TObject : Win911ReadOnlyBase<TObject>
    {
        /// <summary>
        /// Setup RootUniqueString rule and register associated properties
        /// </summary>
        /// <param name="primaryProperty">Property to evaluate</param>
        /// <param name="idProperty">The id associated with the property. This allows the calling
        /// object to check that the resulting object is the same object as the one calling the rule.</param>
        /// <param name="primaryPropertyName">The name of the property being evaluated.</param>
        /// <param name="matchType">Seterrity of the rule: Error, Warning, Information. Used to match the intended
        /// severity level of the rule when it fails, and to signify that the rule needs to display a custom message
        /// for each rule.
        /// </param>
        /// <param name="isCaseSensitive">Ignore the case of the string field</param>
        public RootUniqueString(IPropertyInfo primaryProperty, IPropertyInfo idProperty, string primaryPropertyName, LogType matchType = LogType.Error, bool isCaseSensitive = false) : base(primaryProperty)
        {
            this.CanExecute = true;

            if (primaryProperty.Type != typeof(string))
            {
                this.CanExecute = false;
                throw new NotSupportedException(string.Format(StringResources.Error_RootUniqueString_TypeNotSupported, primaryProperty.Type.Name));
            }

            if (this.InputProperties == null)
            {
                this.InputProperties = new List<IPropertyInfo>();
            }

            this.IdProperty = idProperty;
            this.DefaultValue = null;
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

            this.CanRunOnServer = ModuleSettings.IsClient;

            this.MatchType = matchType;
            this.IsCaseSensitive = isCaseSensitive;
        }

        /// <summary>
        /// Setup RootUniqueString rule and register associated properties
        /// </summary>
        /// <param name="primaryProperty">Property to evaluate</param>
        /// <param name="idProperty">The id associated with the property. This allows the calling
        /// object to check that the resulting object is the same object as the one calling the rule.</param>
        /// <param name="primaryPropertyName">The name of the property being evaluated.</param>
        /// <param name="defaultValue">Set the default value so this rule does not run when the default value is set</param>
        /// <param name="matchType">Seterrity of the rule: Error, Warning, Information. Used to match the intended
        /// severity level of the rule when it fails, and to signify that the rule needs to display a custom message
        /// for each rule.
        /// <param name="isCaseSensitive">Ignore the case of the string field</param>
        /// </param>
        public RootUniqueString(IPropertyInfo primaryProperty, IPropertyInfo idProperty, string primaryPropertyName, string defaultValue, LogType matchType = LogType.Error, bool isCaseSensitive = false) : this(primaryProperty, idProperty, primaryPropertyName, matchType, isCaseSensitive)
        {
            this.DefaultValue = defaultValue;
        }

        /// <summary>
        /// Gets a value indicating whether the value of this rule is independent and does
        /// not need to be called when the properties it is associated with are changed.
        /// </summary>
        public sealed override bool IsAsync
        {
            get => base.IsAsync;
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
        public string DefaultValue { get; set; }

        /// <summary>
        /// The primary property name
        /// </summary>
        public string PrimaryPropertyName { get; set; }

        /// <summary>
        /// Current value if applicable
        /// </summary>
        private string CurrentValue { get; set; }

        /// <summary>
        /// Whether the rule is set up and can run
        /// </summary>
        private bool CanExecute { get; set; }

        /// <summary>
        /// Execute the RootUniqueString PropertyRule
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
                var value = context.InputPropertyValues[this.PrimaryProperty] as string;

                if(string.IsNullOrWhiteSpace(value))
                {
                    context.Complete();
                    return;
                }

                // Get the value the user is changing this property to
                var currentValue = value;

                if ((this.DefaultValue is null || !currentValue.Equals(this.DefaultValue, this.StringCompare))
                    && !context.InputPropertyValues.Any(p => p.Key.Name != this.IdProperty.Name && object.Equals(p.Key.DefaultValue, p.Value)))
                {
                    currentValue = currentValue.Trim();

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
            var currentValue = Trim(context.InputPropertyValues[this.PrimaryProperty] as string);

            var duplicates = collection.Where(item => !item.Id.Equals(id) && currentValue.Equals(Trim(item.GetType().GetProperty(this.PrimaryProperty.Name).GetValue(item) as string), this.StringCompare));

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
                    context.AddWarningResult(this.PrimaryProperty, 
                        string.Format(StringResources.Warning_ValueAlreadyInUseBy, 
                        this.PrimaryPropertyName, 
                        currentValue, 
                        count, 
                        count > 1 ? StringResources.Message_Objects : StringResources.Message_Object));
                    break;

                default:
                    context.AddInformationResult(this.PrimaryProperty, string.Format(StringResources.Warning_ValueAlreadyInUse, this.PrimaryPropertyName, currentValue));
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
            if (!(obj is string))
            {
                return false;
            }

            return this.CurrentValue.Equals(Trim(obj as string), this.StringCompare);
        }

        /// <summary>
        /// Ignore the case sensitivity flag
        /// </summary>
        private bool IsCaseSensitive { get; set; }

        /// <summary>
        /// The String compare to use based off of the Case Sensitive flag
        /// </summary>
        private StringComparison StringCompare => this.IsCaseSensitive ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase;

        /// <summary>
        /// Trim leading and following white space
        /// </summary>
        /// <param name="str">The input string</param>
        /// <returns>The trimmed string or EmptyString</returns>
        private static string Trim(string str)
        {
            return !string.IsNullOrWhiteSpace(str) ? str.Trim() : string.Empty;
        }
    }
}
