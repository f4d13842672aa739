using System;
using TELTATRA.BusinessCore.Helpers;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace TELTATRA.BusinessCore.BusinessRules
{
  /// <summary>
  /// This rule checks that a property value exactly matches a RegEx conditionally
  /// </summary>
  public class ConditionalRegExMatch : RegExMatch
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
        var sourceValue = (IComparable)context.InputPropertyValues[_conditionalProperty];
        if (sourceValue == null) return _matchObject == null != _invertCondition;
        if (_matchObject == null) return _invertCondition;
        return (sourceValue.CompareTo(_matchObject) == 0) ^ _invertCondition;
      }

      Logger.LogException(new ArgumentException("Business Rule 'ConditionalRegExMatch' is Invalid and could not be Executed"), LogCode.NotSetup, (int)WIN911Exception.GeneralLogException);
      return false;
    }
    
    /// <summary>
    /// Private constructor uses this constructor to pass to base constructor.
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="expression"></param>
    private ConditionalRegExMatch(IPropertyInfo primaryProperty, string expression) : base(primaryProperty, expression) { }

    /// <summary>
    /// Private constructor uses this constructor to pass to base constructor.
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="expression"></param>
    /// <param name="message"></param>
    private ConditionalRegExMatch(IPropertyInfo primaryProperty, string expression, string message) : base(primaryProperty, expression, message) { }

    /// <summary>
    /// Private constructor uses this constructor to pass to base constructor.
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="expression"></param>
    /// <param name="messageDelegate"></param>
    private ConditionalRegExMatch(IPropertyInfo primaryProperty, string expression, Func<string> messageDelegate) : base(primaryProperty, expression, messageDelegate) { }

    /// <summary>
    /// Initializes the rule object. Your rule will be identified as required with the specified message provided and conditionally enforce
    /// it based on the provided parameters.
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="expression"></param>
    /// <param name="conditionalProperty"></param>
    /// <param name="matchObject"></param>
    /// <param name="message"></param>
    /// <param name="invertCondition"></param>
    public ConditionalRegExMatch(IPropertyInfo primaryProperty, string expression,
        IPropertyInfo conditionalProperty,
        IComparable matchObject,
        string message,
        bool invertCondition = false) : this(primaryProperty, expression, message)
    {
      Initialize(primaryProperty, conditionalProperty, matchObject, invertCondition);
    }

    /// <summary>
    /// Initializes the rule object. Your rule will be identified as required with the specified message provided and conditionally enforce
    /// it based on the provided parameters.
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="expression"></param>
    /// <param name="conditionalProperty"></param>
    /// <param name="matchObject"></param>
    /// <param name="messageDelegate"></param>
    /// <param name="invertCondition"></param>
    public ConditionalRegExMatch(IPropertyInfo primaryProperty, string expression, 
        IPropertyInfo conditionalProperty,
        IComparable matchObject,
        Func<string> messageDelegate,
        bool invertCondition = false) : this(primaryProperty, expression, messageDelegate)
    {
      Initialize(primaryProperty, conditionalProperty, matchObject, invertCondition);
    }

    /// <summary>
    /// Initializes the rule object. Your rule will enforce only enforce the regex if evaluated conditionally.
    /// </summary>
    /// <param name="primaryProperty"></param>
    /// <param name="expression"></param>
    /// <param name="conditionalProperty"></param>
    /// <param name="matchObject"></param>
    /// <param name="invertCondition"></param>
    public ConditionalRegExMatch(IPropertyInfo primaryProperty, string expression,
        IPropertyInfo conditionalProperty,
        IComparable matchObject,
        bool invertCondition = false) : this(primaryProperty, expression)
    {
      Initialize(primaryProperty, conditionalProperty, matchObject, invertCondition);
    }

    private void Initialize(IPropertyInfo primaryProperty,
        IPropertyInfo conditionalProperty,
        IComparable matchObject,
        bool invertCondition)
    {
      _isValid = conditionalProperty != null && primaryProperty != null && (matchObject == null || conditionalProperty.Type == matchObject.GetType());

      InputProperties.Add(conditionalProperty);

      _conditionalProperty = conditionalProperty;

      _invertCondition = invertCondition;
      _matchObject = matchObject;
    }
  }
}
