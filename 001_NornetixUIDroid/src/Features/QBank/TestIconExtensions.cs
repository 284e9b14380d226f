using Android.Widget;
using Nornetix.Core.Data.QBank;

namespace Nornetix.UI.Droid.Features.QBank
{
    /// <summary>
    /// The icon of a test row: an exam (SAE) or a practice test, not started, in progress or
    /// finished.
    /// </summary>
    public static class TestIconExtensions
    {
        public static void SetTestIcon(this ImageView view, TestKind? kind, UserTestState state)
        {
            var exam = kind == TestKind.SAE;
            view.SetImageResource(state switch
            {
                UserTestState.Pending => exam ? Resource.Drawable.ic_exam_pending : Resource.Drawable.ic_test_pending,
                UserTestState.Running or UserTestState.Paused => exam ? Resource.Drawable.ic_exam_in_progress : Resource.Drawable.ic_test_in_progress,
                _ => exam ? Resource.Drawable.ic_exam_completed : Resource.Drawable.ic_test_completed
            });
        }
    }
}
