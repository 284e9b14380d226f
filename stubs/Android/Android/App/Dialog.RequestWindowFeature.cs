// Stand-in of Android for this project: Dialog.RequestWindowFeature, which keeps the features asked
// for (no title bar is drawn in any case).
namespace Android.App
{
    public partial class Dialog
    {
        readonly HashSet<int> windowFeatures = new();

        public IReadOnlyCollection<int> RequestedWindowFeatures => windowFeatures;

        public bool RequestWindowFeature(int featureId)
        {
            windowFeatures.Add(featureId);
            return true;
        }
    }
}
