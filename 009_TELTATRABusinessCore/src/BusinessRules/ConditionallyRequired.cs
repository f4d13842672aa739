using System;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.StringResourceCore.Resources;
using Csla;
using Csla.Core;
using Csla.Rules;

namespace TELTATRA.BusinessCore.BusinessRules
{
  /// <summary>
  /// This rule checks that a property is required conditionally, and matches the error message for a 'required' field.
  /// </summary>
  public class ConditionallyRequired : RequiredEx
  {
    /// <summary>
    /// Used to know to invert the condition (return true when does not match the matchObject)
    /// </summary>
    protected bool _invertCondition;

    /// <summary>
    /// Used to determine if the properties used for initialization are valid to run the rule
    /// </summary>
    protected bool _isValid;

    /// <summary>
    /// The property used in the conditional check (primary property must equal this property for the rule to fire)
    /// </summary>
    protected IPropertyInfo _conditionalProperty;

    /// <summary>
    /// The object the _conditionalProperty is being compared to
    /// </summary>
    protected IComparable _matchObject;

    /// <summary>
    /// Executes the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <exception cref="System.ArgumentNullException">Source is null.</exception>
    // ReSharper disable once RedundantOverriddenMember
    protected override void Execute(IRuleContext context)
    {
      if (CanExecute(context))
      {
        base.Execute(context);
      }
    }

    /// <summary>
    /// Whether or not the Rule should be executed
    /// </summary>
    /// <param name="context">The context.</param>
    protected virtual bool CanExecute(IRuleContext context)
    {
      //must be valid
      if (_isValid)
      {
        //get value of the _conditionalProperty in the primary entity
        var sourceValue = (IComparable)context.InputPropertyValues[_conditionalProperty];

        //if source property is null
        if (sourceValue == null)
        {
          //true if matchObject is null, but not if _invertCondition is set
          return (_matchObject == null) != _invertCondition;
        }

        //source property isn't null, but matchObject is
        if (_matchObject == null)
        {
          //return _invertCondition
          return _invertCondition;
        }

        //matchObject is another property itself
        if (_matchObject is IPropertyInfo matchObject)
        {
          //get the value from the matchObject, compare the two properties, and invert if _invertCondition is true
          return (sourceValue.CompareTo(context.InputPropertyValues[matchObject]) == 0) ^ _invertCondition;
        }

        //compare the sourceValue to the matchObject, invert if _invertCondition is true
        return (sourceValue.CompareTo(_matchObject) == 0) ^ _invertCondition;
      }

      Logger.LogException(new ArgumentException(StringResourceCore.Resources.StringResources.Error_ConditionallyRequired_Invalid), LogCode.NotSetup, (int)WIN911Exception.GeneralLogException);
      return false;
    }

    /// <summary>
    /// Only to be used from another constructor with initialization behavior. Just calls base
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="message"></param>
    private ConditionallyRequired(IPropertyInfo primaryProperty, string message) : base(primaryProperty, message) { }

    /// <summary>
    /// Only to be used from another constructor with initialization behavior. Just calls base
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="messageDelegate"></param>
    private ConditionallyRequired(IPropertyInfo primaryProperty, Func<string> messageDelegate) : base(primaryProperty, messageDelegate) { }

    /// <summary>
    /// Initializes the rule object. Your rule will be identified as required with the specified message provided and conditionally enforce
    /// it based on the provided parameters.
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="conditionalProperty"></param>
    /// <param name="matchObject"></param>
    /// <param name="message"></param>
    /// <param name="invertCondition"></param>
    public ConditionallyRequired(IPropertyInfo primaryProperty,
                                          IPropertyInfo conditionalProperty,
                                          IComparable matchObject,
                                          string message,
                                          bool invertCondition = false)
      : this(primaryProperty, message)
    {
      //initialize the rule object (we set a the message in -this- constructor and then call initialize in order to avoid having certain messages being dependent on InitializeRule
      Initialize(primaryProperty, conditionalProperty, matchObject, invertCondition);
    }

    /// <summary>
    /// Initializes the rule object. Your rule will be identified as required with the specified message provided and conditionally enforce
    /// it based on the provided parameters.
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="conditionalProperty"></param>
    /// <param name="matchObject"></param>
    /// <param name="messageDelegate"></param>
    /// <param name="invertCondition"></param>
    public ConditionallyRequired(IPropertyInfo primaryProperty,
                                          IPropertyInfo conditionalProperty,
                                          IComparable matchObject,
                                          Func<string> messageDelegate,
                                          bool invertCondition = false)
      : this(primaryProperty, messageDelegate)
    {
      //initialize the rule object (we set a the message in -this- constructor and then call initialize in order to avoid having certain messages being dependent on InitializeRule
      Initialize(primaryProperty, conditionalProperty, matchObject, invertCondition);
    }

    /// <summary>
    /// Initializes the rule with input properties and sets the _isValid accordingly.
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="conditionalProperty"></param>
    /// <param name="matchObject"></param>
    /// <param name="invertCondition"></param>
    protected virtual void Initialize(IPropertyInfo primaryProperty,
                                      IPropertyInfo conditionalProperty,
                                      IComparable matchObject,
                                      bool invertCondition)
    {
      _isValid = conditionalProperty != null && primaryProperty != null;

      InputProperties.Add(conditionalProperty);
      if (_isValid)
      {
        if (matchObject is IPropertyInfo matchProperty)
        {
          InputProperties.Add(matchProperty);
          _isValid = conditionalProperty.Type == matchProperty.Type;
        }
        else
        {
          _isValid = matchObject == null || conditionalProperty.Type == matchObject.GetType();
        }
      }

      _conditionalProperty = conditionalProperty;

      _invertCondition = invertCondition;
      _matchObject = matchObject;
    }
  }
}
