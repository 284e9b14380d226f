namespace Nornetix.UI.Droid.Maps
{
    /// <summary>
    /// Shows a patient care peak: task and self-assessed progress and the achieved level.
    /// </summary>
    public interface IPatientCareDisplay
    {
        int? TaskProgress { get; set; }

        int? SelfProgress { get; set; }

        decimal? AchievedLevel { get; set; }
    }
}
