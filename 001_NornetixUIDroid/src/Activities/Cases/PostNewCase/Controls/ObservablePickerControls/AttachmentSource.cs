namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls
{
    /// <summary>
    /// Where a picked file comes from.
    /// </summary>
    public enum AttachmentSource
    {
        Camera,
        Gallery,
        FileSystem
    }
}
