/*
 * Bundles one alarm event with its dispatcher, strategy, notification policy name and bypass flag
 * for notification handlers.
 */
namespace TELTATRA.ControlCenter.WPF.AlarmSubscription;

public class Broadcast
{
    public Guid StrategyId { get; set; }
    /// <summary>
    /// Must be set, since the notification raise reads its alarm name when logging.
    /// </summary>
    public BusinessCore.MessageData.AlarmEvent AlarmEvent { get; set; } = null!;
    public Guid DispatcherId { get; set; }
    public string NotificationPolicyName { get; set; } = null!;
    public bool IsBypassed { get; set; }
}
