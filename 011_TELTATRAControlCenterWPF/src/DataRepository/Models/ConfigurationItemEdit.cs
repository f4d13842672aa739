/*
 * One system the Control Center connects to: the Navigation server that finds its Dispatcher, the
 * log database, the announcer rules for that Dispatcher, its hot-backup role and its XLReporter.
 */
using System;
using System.Collections.ObjectModel;
using LiteDB;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Models;

/// <summary>
/// Every property stores its value through BaseModel's SetField, the same helper whose changed
/// result ConfigurationEdit checks. NavigationGrpcHost is computed from other properties and is not
/// stored, while the fetched Strategies are stored with the item.
/// </summary>
public class ConfigurationItemEdit : BaseModel
{
    private string _name;
    private string _navigationHost;
    private int _navigationPort;
    private string _logConnectionString;
    private bool _liveEnabled;
    private bool _historyEnabled;
    private HotBackupRelation _hotBackupRelation;
    private string _primarySystem;
    private bool _announcerEnabled;
    private bool _announcerWarningEnabled;
    private TimeSpan _warningRepeatTime;
    private string _warningMessage;
    private bool _isAnnouncedInActiveAcked;
    private bool _isAnnouncedInActiveUnack;
    private bool _isAnnouncedInInactiveAcked;
    private bool _isAnnouncedInInactiveUnack;
    private bool _isAnnouncedInStandby;
    private string _xlReporterHost;
    private int _xlReporterPort;
    private XlReportFormatType _xlReportFormat;

    /// <summary>
    /// Dashboard licence checks and widgets look up their system by this name with an exact,
    /// case-sensitive match. After a rename, a widget still holds the old name and finds no system.
    /// A new dashboard starts on the first item's name.
    /// </summary>
    public string Name
    {
        get => _name;
        set => SetField(ref _name, value);
    }

    /// <summary>
    /// Combined with NavigationPort to form NavigationGrpcHost; for example, "localhost" and 4020
    /// give "localhost:4020", which is the default for systems added on the configuration screen.
    /// </summary>
    public string NavigationHost
    {
        get => _navigationHost;
        set => SetField(ref _navigationHost, value);
    }

    public int NavigationPort
    {
        get => _navigationPort;
        set => SetField(ref _navigationPort, value);
    }

    /// <summary>
    /// On save, only a null or empty value is filled in from the system's Dispatcher. A value
    /// already set is kept, and while the Dispatcher cannot be reached it stays empty.
    /// </summary>
    public string LogConnectionString
    {
        get => _logConnectionString;
        set => SetField(ref _logConnectionString, value);
    }

    /// <summary>
    /// Systems added on the configuration screen start with both this and HistoryEnabled set to
    /// true.
    /// </summary>
    public bool LiveEnabled
    {
        get => _liveEnabled;
        set => SetField(ref _liveEnabled, value);
    }

    public bool HistoryEnabled
    {
        get => _historyEnabled;
        set => SetField(ref _historyEnabled, value);
    }

    public HotBackupRelation HotBackupRelation
    {
        get => _hotBackupRelation;
        set => SetField(ref _hotBackupRelation, value);
    }

    public string PrimarySystem
    {
        get => _primarySystem;
        set => SetField(ref _primarySystem, value);
    }

    public bool AnnouncerEnabled
    {
        get => _announcerEnabled;
        set => SetField(ref _announcerEnabled, value);
    }

    public bool AnnouncerWarningEnabled
    {
        get => _announcerWarningEnabled;
        set => SetField(ref _announcerWarningEnabled, value);
    }

    public TimeSpan WarningRepeatTime
    {
        get => _warningRepeatTime;
        set => SetField(ref _warningRepeatTime, value);
    }

    public string WarningMessage
    {
        get => _warningMessage;
        set => SetField(ref _warningMessage, value);
    }

    /// <summary>
    /// The five IsAnnouncedIn flags are independent of each other, and each is false until set.
    /// </summary>
    public bool IsAnnouncedInActiveAcked
    {
        get => _isAnnouncedInActiveAcked;
        set => SetField(ref _isAnnouncedInActiveAcked, value);
    }

    public bool IsAnnouncedInActiveUnack
    {
        get => _isAnnouncedInActiveUnack;
        set => SetField(ref _isAnnouncedInActiveUnack, value);
    }

    public bool IsAnnouncedInInactiveAcked
    {
        get => _isAnnouncedInInactiveAcked;
        set => SetField(ref _isAnnouncedInInactiveAcked, value);
    }

    public bool IsAnnouncedInInactiveUnack
    {
        get => _isAnnouncedInInactiveUnack;
        set => SetField(ref _isAnnouncedInInactiveUnack, value);
    }

    public bool IsAnnouncedInStandby
    {
        get => _isAnnouncedInStandby;
        set => SetField(ref _isAnnouncedInStandby, value);
    }

    public string XlReporterHost
    {
        get => _xlReporterHost;
        set => SetField(ref _xlReporterHost, value);
    }

    public int XlReporterPort
    {
        get => _xlReporterPort;
        set => SetField(ref _xlReporterPort, value);
    }

    public XlReportFormatType XlReportFormat
    {
        get => _xlReportFormat;
        set => SetField(ref _xlReportFormat, value);
    }

    /// <summary>
    /// The Navigation server's address; subscriptions and cached endpoints are keyed by it.
    /// </summary>
    [BsonIgnore]
    public string NavigationGrpcHost => $"{NavigationHost}:{NavigationPort}";

    /// <summary>
    /// The Dispatcher's strategies as last fetched, for the announcer's strategy choice.
    /// </summary>
    public ObservableCollection<StrategyDto> Strategies { get; set; } = new ObservableCollection<StrategyDto>();
}
