using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.StringResourceCore.Resources;
using Csla;
using Csla.Core;
using Csla.Rules;
using static System.Environment;

namespace TELTATRA.BusinessCore.BusinessRules
{
  /// <summary>
  /// This rule checks that a property is required conditionally if the isEnabled property is true
  /// </summary>
  public class ConditionallyConditionallyRequired : RequiredEx
  {
    /// <summary>
    /// Used to determine if the properties used for initialization are valid to run the rule
    /// </summary>
    protected bool _isValid;

    /// <summary>
    /// Used to know to invert the condition (return true when does not match the matchObject)
    /// </summary>
    protected bool _invertCondition;

    /// <summary>
    /// Used to know to invert the enabled condition (return true when enabled is false)
    /// </summary>
    protected bool _invertEnabled;

    /// <summary>
    /// The property used in the conditional check (primary property must equal this property for the rule to fire)
    /// </summary>
    protected IPropertyInfo _conditionalProperty;

    /// <summary>
    /// The property used in the enabled check
    /// </summary>
    protected IPropertyInfo _enabledProperty;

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
      //If not valid, log exception
      if (!_isValid)
      {
        Logger.LogException(new ArgumentException("Business Rule 'ConditionallyConditionallyRequired' is Invalid and could not be Executed"), LogCode.NotSetup, (int)WIN911Exception.GeneralLogException);
      }
      //if is Enabled
      else if ((bool)context.InputPropertyValues[_enabledProperty] ^ _invertEnabled)
      {
        //get value of the _conditionalProperty in the primary entity
        var sourceValue = (IComparable)context.InputPropertyValues[_conditionalProperty];
        //if source property is null
        if (sourceValue == null)
        {
          //true if matchObject is null, but not if _invertCondition is set
          return _matchObject == null != _invertCondition;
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

      return false;
    }

    /// <summary>
    /// Adds to input properties.
    /// </summary>
    /// <param name="info">The information.</param>
    protected void AddInputProperty(IPropertyInfo info)
    {
      if (!InputProperties.Contains(info))
      {
        InputProperties.Add(info);
      }
    }

    /// <summary>
    /// Initializes the object with properties and a message.
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="message"></param>
    private ConditionallyConditionallyRequired(IPropertyInfo primaryProperty, string message) : base(primaryProperty, message) { }

    /// <summary>
    /// Initializes the object with properties and a message.
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="messageDelegate"></param>
    private ConditionallyConditionallyRequired(IPropertyInfo primaryProperty, Func<string> messageDelegate) : base(primaryProperty, messageDelegate) { }

    /// <summary>
    /// Initializes the object with properties and a message
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="isEnabledProperty"></param>
    /// <param name="conditionalProperty"></param>
    /// <param name="matchObject"></param>
    /// <param name="message"></param>
    /// <param name="invertCondition"></param>
    /// <param name="invertActive"></param>
    public ConditionallyConditionallyRequired(IPropertyInfo primaryProperty,
      IPropertyInfo isEnabledProperty,
      IPropertyInfo conditionalProperty,
      IComparable matchObject,
      string message,
      bool invertCondition = false,
      bool invertActive = false) : this(primaryProperty, message)
    {
      if (primaryProperty != null) Initialize(isEnabledProperty, conditionalProperty, matchObject, invertCondition, invertActive);
    }

    /// <summary>
    /// Initializes the object with properties and a message
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="isEnabledProperty"></param>
    /// <param name="conditionalProperty"></param>
    /// <param name="matchObject"></param>
    /// <param name="messageDelegate"></param>
    /// <param name="invertCondition"></param>
    /// <param name="invertActive"></param>
    public ConditionallyConditionallyRequired(IPropertyInfo primaryProperty,
      IPropertyInfo isEnabledProperty,
      IPropertyInfo conditionalProperty,
      IComparable matchObject,
      Func<string> messageDelegate,
      bool invertCondition = false,
      bool invertActive = false) : this(primaryProperty, messageDelegate)
    {
      if (primaryProperty != null) Initialize(isEnabledProperty, conditionalProperty, matchObject, invertCondition, invertActive);
    }

    /// <summary>
    /// Initializes the object with input properties to use during execution of the rule
    /// </summary>
    /// <param name="isEnabledProperty"></param>
    /// <param name="conditionalProperty"></param>
    /// <param name="matchObject"></param>
    /// <param name="invertCondition"></param>
    /// <param name="invertActive"></param>
    protected virtual void Initialize(IPropertyInfo isEnabledProperty, IPropertyInfo conditionalProperty, IComparable matchObject, bool
      invertCondition, bool invertActive)
    {
      var exceptions = new List<Exception>();
      try
      {
        if (conditionalProperty == null)
        {
          exceptions.Add(new ArgumentNullException(nameof(conditionalProperty)));
        }
        if (isEnabledProperty == null)
        {
          exceptions.Add(new ArgumentNullException(nameof(isEnabledProperty)));
        }
        else if (isEnabledProperty.Type != typeof(bool))
        {
          exceptions.Add(new ArgumentException("Expected boolean here"));
        }

        //can't continue if this fails
        if (exceptions.Any()) return;

        //if the matchObject is a property
        if (matchObject is IPropertyInfo property)
        {
          //if property types don't match
          if (conditionalProperty.Type != property.Type)
          {
            //add exception
            exceptions.Add(new ArgumentException($"Conditional property's datatype does not match the Match property's datatype.{NewLine}{conditionalProperty.Type.FullName} =/= {property.Type.FullName}"));
          }

          //add as input property
          AddInputProperty(property);
        }
        //if the matchObjects type and the properties type don't match
        else if (matchObject != null && conditionalProperty.Type != matchObject.GetType())
        {
          //add exception
          exceptions.Add(new ArgumentException(
            $"Conditional property's datatype does not match object's datatype.{NewLine}{conditionalProperty.Type.FullName} =/= {matchObject.GetType().FullName}"));
        }

        //can't continue if this fails
        if (exceptions.Any()) return;

        _isValid = true;

        AddInputProperty(isEnabledProperty);
        AddInputProperty(conditionalProperty);
        _enabledProperty = isEnabledProperty;
        _invertEnabled = invertActive;
        _conditionalProperty = conditionalProperty;

        _invertCondition = invertCondition;
        _matchObject = matchObject;
      }
      catch (Exception ex)
      {
        exceptions.Add(ex);
      }
      finally
      {
        //log any exceptions
        foreach (var exception in exceptions)
        {
          Logger.LogException(exception, 0, (int)WIN911Exception.GeneralLogException);
        }
      }
    }
  }
}
