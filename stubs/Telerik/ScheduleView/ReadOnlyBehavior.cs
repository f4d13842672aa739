// Stand-in for Telerik UI for WPF (not served here): the schedule view's read-only rules; the base allows every edit.
namespace Telerik.Windows.Controls.ScheduleView
{
    public interface IReadOnlySettings
    {
    }

    public interface IOccurrence
    {
    }

    public class Slot
    {
    }

    public class ReadOnlyBehavior
    {
        public virtual bool CanSaveAppointment(IReadOnlySettings readOnlySettings, IOccurrence occurrence) => true;

        public virtual bool CanEditAppointment(IReadOnlySettings readOnlySettings, IOccurrence occurrence) => true;

        public virtual bool CanDragAppointment(IReadOnlySettings readOnlySettings, IOccurrence occurrence) => true;

        public virtual bool CanResizeAppointment(IReadOnlySettings readOnlySettings, IOccurrence occurrence) => true;

        public virtual bool CanDeleteAppointment(IReadOnlySettings readOnlySettings, IOccurrence occurrence) => true;

        public virtual bool CanEditSlot(IReadOnlySettings readOnlySettings, Slot slot) => true;
    }
}
