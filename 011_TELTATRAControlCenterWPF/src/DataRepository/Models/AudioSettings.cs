/*
 * A stored model that holds the selected audio device name, the voice name, the speaking rate and
 * the volume. AudioSettingsRepository saves it, and every setter goes through the inherited
 * SetField.
 */
namespace TELTATRA.ControlCenter.WPF.DataRepository.Models
{
    public class AudioSettings : BaseModel
    {
        private string _audioDevice;

        private string _selectedVoiceName;

        private int _speakingRate;
        private int _volume;

        public string AudioDevice 
        { 
            get => _audioDevice; 
            set => SetField(ref _audioDevice, value);
        }
        
        public string SelectedVoiceName 
        { 
            get => _selectedVoiceName; 
            set => SetField(ref _selectedVoiceName, value);
        }

        /// <summary>
        /// No range is checked here, so any int is stored as given.
        /// </summary>
        public int SpeakingRate
        {
            get => _speakingRate;
            set => SetField(ref _speakingRate, value);
        }

        public int Volume
        {
            get => _volume;
            set => SetField(ref _volume, value);
        }
    }
}
