/*
 * Groups the styles for an upload's error, loading and done states, each of them nullable. Default
 * reuses the shared LabelStyle.Warning and LabelStyle.LoaderTitle instances, so edits to either
 * also reach here.
 */
namespace Nornetix.Core.Presentation.Common.Styles
{
    public record UploadingStateStyles
    {
        public static UploadingStateStyles Default { get; } = new()
        {
            Error = LabelStyle.Warning,
            Loader = LabelStyle.LoaderTitle,
            Done = new ViewStyle
            {
                BackgroundColor = ColorGuide.FairyTaleGreen,
            }
        };

        public LabelStyle? Error { get; set; }

        public LabelStyle? Loader { get; set; }

        public ViewStyle? Done { get; set; }
    }
}
