/*
 * Collection name constants for the control center database. Several match the ModelName strings
 * that the repositories hardcode instead of reading them from here.
 */
namespace TELTATRA.ControlCenter.WPF.DataRepository.Repositories
{
    public class DatabaseCollectionNames
    {
        public const string Configuration = "Configuration";
        public const string AlarmFormat = "AlarmFormat";
        public const string AudioSettings = "AudioSettings";
        public const string SayAs = "SayAs";
        public const string Subscription = "Subscription";
        public const string Dispatcher = "Dispatcher";
        public const string Connectivity = "Connectivity";
        public const string ColumnSettings = "ColumnSettings";
    }
}
