namespace TELTATRA.ControlCenter.WPF.Announcer.Enum
{
    /// <summary>
    /// How a piece of audio is given: text to be spoken, or the path of a WAV file.
    /// </summary>
    public enum AudioType
    {
        TextToSpeech,
        WavFile
    }
}
