/*
 * Supplies one fixed sample alarm event, built once when the class is first used and shared by
 * every reader.
 */
using TELTATRA.BusinessCore.MessageData;
using System;

namespace TELTATRA.ControlCenter.WPF.Announcer.Helpers
{
    public static class DummyAlarm{

        /// <summary>
        /// A public mutable static field, so a change made by one caller is seen by all. Its
        /// timestamps are taken at first use, and its lifetime id is a fresh Guid on each process
        /// run.
        /// </summary>
        public static AlarmEvent AlarmEvent = SetupDummyAlarm();   

        private static AlarmEvent SetupDummyAlarm()
        {
            // Attachments and Labels use collection initializers without new, which call Add on
            // lists the AlarmEvent constructor must already have created; a null list would throw
            // here during type initialization.
            return new AlarmEvent
            {
                ActiveTime = DateTime.Now,
                Vtq = new VTQ
                {
                    EventTime = DateTime.Now,
                    Quality = "good",
                    Value = "150"
                },
                AlarmLifetimeId = Guid.NewGuid().ToString(),
                Actor = "john doe",
                Comment = "ack comment",
                Alarm = new AlarmEntityInfo{
                    NativeId = "tank42",
                    Name = "tank #42",
                    Description = "wastewater tank #42 in the main facility",
                    Area = "pump station #5",
                    SourceName = "myComputer.topServer5",
                    System = "systemName-911"
                },
                State = new StateFlags
                {
                    IsAcked = true,
                    IsActive = true
                },
                Condition = new ConditionInfo
                {
                    Category = "value",
                    Description = "the tank is below the safe level and requires attention",
                    Name = "below a safe level",
                    Limit = "1",
                    NativeSeverity = "low",
                    Severity = 50
                },
                Attachments =
                {
                    new AttachmentInfo{Description = ""}
                },
                Labels =
                {
                    new LabelInfo{Name = "safety"},
                    new LabelInfo{Name = "station 5"}
                }
            };
        }
    }
}
