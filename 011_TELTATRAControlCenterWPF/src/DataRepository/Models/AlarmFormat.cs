/*
 * A stored model that holds an alarm format string and a time format type. Both setters go through
 * the inherited SetField helper, and AlarmFormatRepository saves it to LiteDB.
 */
namespace TELTATRA.ControlCenter.WPF.DataRepository.Models
{
    public class AlarmFormat : BaseModel
    {
        private string _alarmFormatString;
        private TimeFormatType _alarmTimeFormat;

        public string AlarmFormatString 
        { 
            get => _alarmFormatString; 
            set => SetField(ref _alarmFormatString, value);
        }

        public TimeFormatType AlarmTimeFormat
        {
            get => _alarmTimeFormat;
            set => SetField(ref _alarmTimeFormat, value);
        }
    }
}
