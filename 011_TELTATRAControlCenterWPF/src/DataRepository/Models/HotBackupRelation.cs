namespace TELTATRA.ControlCenter.WPF.DataRepository.Models
{
    /// <summary>
    /// The part a system plays in a hot-backup pair; a Secondary names its partner in PrimarySystem.
    /// </summary>
    public enum HotBackupRelation
    {
        None,
        Primary,
        Secondary
    }
}
