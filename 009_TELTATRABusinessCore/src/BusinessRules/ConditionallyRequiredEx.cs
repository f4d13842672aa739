using System;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.StringResourceCore.Resources;
using Csla.Core;
using Csla.Rules;

namespace TELTATRA.BusinessCore.BusinessRules
{
  /// <summary>
  /// This rule checks that a property is required conditionally, and matches the error message for a 'required' field.
  /// </summary>
  [Obsolete("Use ConditionallyRequired instead")]
  public class ConditionallyRequiredEx : RequiredEx
  {
    private bool _invertCondition;
    private bool _isValid;

    private IPropertyInfo _conditionalProperty;
    private IComparable _matchObject;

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

    private bool CanExecute(IRuleContext context)
    {
      if (_isValid)
      {
        var sourceValue = (IComparable)context.InputPropertyValues[this._conditionalProperty];
        if (sourceValue == null) return _matchObject == null != _invertCondition;
        if (_matchObject == null) return _invertCondition;
        var matchObject = _matchObject as IPropertyInfo;
        if (matchObject != null)
        {
          return (sourceValue.CompareTo(context.InputPropertyValues[matchObject]) == 0) ^ _invertCondition;
        }

        return (sourceValue.CompareTo(_matchObject) == 0) ^ _invertCondition;
      }

      Logger.LogException(new ArgumentException("Business Rule 'ConditionallyRequiredEx' is Invalid and could not be Executed"), LogCode.NotSetup, (int)WIN911Exception.GeneralLogException);
      return false;
    }

    /// <summary>
    /// Only to be used from another constructor with initialization behavior. Just calls base
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="message"></param>
    private ConditionallyRequiredEx(IPropertyInfo primaryProperty, string message) : base(primaryProperty, message) { }

    /// <summary>
    /// Only to be used from another constructor with initialization behavior. Just calls base
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="messageDelegate"></param>
    private ConditionallyRequiredEx(IPropertyInfo primaryProperty, Func<string> messageDelegate) : base(primaryProperty, messageDelegate) { }

    /// <summary>
    /// Initializes the rule object. Your rule will be identified as required with the specified message provided and conditionally enforce
    /// it based on the provided parameters.
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="conditionalProperty"></param>
    /// <param name="matchObject"></param>
    /// <param name="message"></param>
    /// <param name="invertCondition"></param>
    public ConditionallyRequiredEx(IPropertyInfo primaryProperty,
        IPropertyInfo conditionalProperty,
        IComparable matchObject,
        string message,
        bool invertCondition = false) : this(primaryProperty, message)
    {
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
    public ConditionallyRequiredEx(IPropertyInfo primaryProperty,
        IPropertyInfo conditionalProperty,
        IComparable matchObject,
        Func<string> messageDelegate,
        bool invertCondition = false) : this(primaryProperty, messageDelegate)
    {
      Initialize(primaryProperty, conditionalProperty, matchObject, invertCondition);
    }

    private void Initialize(IPropertyInfo primaryProperty,
        IPropertyInfo conditionalProperty,
        IComparable matchObject,
        bool invertCondition)
    {
      _isValid = conditionalProperty != null && primaryProperty != null;

      InputProperties.Add(conditionalProperty);
      if(_isValid)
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
