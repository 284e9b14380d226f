using Android.Views;
using AndroidSwipeLayout;

namespace Nornetix.UI.Droid.Helpers.ViewHelpers;

/// <summary>
/// The mastery preview of a swipeable row: task and self-mastery rings and the points symbol shown
/// on the row while it is closed. The preview fades out as the row is swiped open; Reset closes the
/// row without animation and shows the preview again, so a rebound row never appears open.
/// </summary>
public class SpecialitiesMasteryHolder
{
    private readonly View preview;

    public SpecialitiesMasteryHolder(View itemView)
    {
        preview = itemView.FindViewById(Resource.Id.preview);
        ProgressIndicatorPreview = itemView.FindViewById(Resource.Id.progress_indicator_preview);
        SmProgressIndicatorPreview = itemView.FindViewById(Resource.Id.progress_indicator_sm_preview);
        PointsPreview = itemView.FindViewById(Resource.Id.points_preview);

        SwipeLayout = itemView as SwipeLayout;
        if (SwipeLayout != null && preview != null)
        {
            SwipeLayout.Opened += (sender, args) => { preview.Alpha = 0; };
            SwipeLayout.Closed += (sender, args) => { preview.Alpha = 1; };
            SwipeLayout.Update += (sender, args) =>
            {
                var max = preview.Width * 1.0f;
                if (max <= 0)
                {
                    return;
                }

                var offset = System.Math.Min(System.Math.Abs(args.LeftOffset), max);
                preview.Alpha = 1f - offset / max;
            };
        }
    }

    public SwipeLayout SwipeLayout { get; }

    public View ProgressIndicatorPreview { get; }

    public View SmProgressIndicatorPreview { get; }

    public View PointsPreview { get; }

    public void Reset()
    {
        SwipeLayout?.Close(false);
        if (preview != null)
        {
            preview.Alpha = 1;
        }
    }
}
