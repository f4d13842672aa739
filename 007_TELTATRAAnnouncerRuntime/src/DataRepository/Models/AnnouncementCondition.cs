/*
 * Holds one announcement rule and exposes two validation flags through INotifyDataErrorInfo, both
 * reported against StrategyId. Code outside this class sets the flags. Each flag change raises
 * PropertyChanged and ErrorsChanged but not ModelChanged, so validation state is neither stored
 * (BsonIgnore) nor counted as an edit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LiteDB;

namespace TELTATRA.Announcer.Runtime.DataRepository.Models;

public class AnnouncementCondition : BaseModel, INotifyDataErrorInfo
{
    private Guid _dispatcherId;
    private Guid _strategyId;
    private string _messagePrefix;
    private TimeSpan _repeatInterval;

    #region Statuses

    private bool _isStrategyDuplicated;
    private bool _isStrategyIdNotFound;

    #endregion

    public Guid DispatcherId
    {
        get => _dispatcherId;
        set => SetField(ref _dispatcherId, value);
    }

    public Guid StrategyId
    {
        get => _strategyId;
        set => SetField(ref _strategyId, value);
    }

    public string MessagePrefix
    {
        get => _messagePrefix;
        set => SetField(ref _messagePrefix, value);
    }

    public TimeSpan RepeatInterval
    {
        get => _repeatInterval;
        // Values strictly between 0 and 5 minutes snap in the direction of the change: going down
        // from 15 to 3 stores zero, and going up from 0 to 2 stores five. Zero, negative values,
        // and values of five or more are stored as given.
        set
        {
            var currentValue = _repeatInterval.TotalMinutes;
            var nextValue = value.TotalMinutes;

            switch (nextValue)
            {
                case > 0 and < 5 when nextValue < currentValue:
                    value = TimeSpan.Zero;
                    break;
                case > 0 and < 5 when nextValue > currentValue:
                    value = TimeSpan.FromMinutes(5);
                    break;
            }
            
            SetField(ref _repeatInterval, value);
        }
    }

    [BsonIgnore]
    public bool IsStrategyDuplicated
    {
        get => _isStrategyDuplicated;
        set
        {
            if (!SetField(ref _isStrategyDuplicated, value, false))
            {
                return;
            }

            OnErrorsChanged(nameof(StrategyId));
        }
    }
    
    [BsonIgnore]
    public bool IsStrategyIdNotFound
    {
        get => _isStrategyIdNotFound;
        set
        {
            if (!SetField(ref _isStrategyIdNotFound, value, false))
            {
                return;
            }

            OnErrorsChanged(nameof(StrategyId));
        }
    }

    public AnnouncementCondition()
    {
        Id = Guid.NewGuid();
        // Goes through the setter; 15 minutes lies outside the snap range, so it is stored
        // unchanged.
        RepeatInterval = TimeSpan.FromMinutes(15);
        MessagePrefix = string.Empty;
    }
    
    #region INotifyDataErrorInfo
    
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
    
    /// <summary>
    /// Derived from the two flags, so it raises no change notice of its own.
    /// </summary>
    [BsonIgnore]
    public bool HasErrors => IsStrategyDuplicated || IsStrategyIdNotFound;

    /// <summary>
    /// Only StrategyId can carry errors: any other name gets null, and StrategyId with neither flag
    /// set gets an empty list.
    /// </summary>
    public IEnumerable GetErrors(string propertyName)
    {
        if (propertyName != nameof(StrategyId))
        {
            return null;
        }

        var errors = new List<string>();
            
        if (IsStrategyDuplicated)
        {
            errors.Add(TELTATRA.Core.WPF.Resources.CoreStrings.Error_StrategyDefinedOnce);
        }
            
        if (IsStrategyIdNotFound)
        {
            errors.Add(TELTATRA.Core.WPF.Resources.CoreStrings.Error_StrategyNotFound);
        }

        return errors;
    }
    
    private void OnErrorsChanged([CallerMemberName] string propertyName = null)
    {
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
    }

    #endregion
}
