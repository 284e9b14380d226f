// Written from its caller (AvailableTestVersionsFragment), which no file held: the list of a
// test's versions, each shown as on the confirmation screen with its own start button.
using System.Threading;
using Android.App;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid
{
    public class AvailableTestVersionsAdapter : BaseAdapter
    {
        private readonly Activity activity;
        private readonly StartupVersionsViewModel viewModel;

        public AvailableTestVersionsAdapter(Activity activity, StartupVersionsViewModel viewModel)
        {
            this.activity = activity;
            this.viewModel = viewModel;
        }

        /// <summary>
        /// Count reads Versions on every call, so the list follows the view model's current
        /// versions.
        /// </summary>
        public override int Count => viewModel.Versions.Count;

        public override Java.Lang.Object GetItem(int position) => position;

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row keeps its TestDescriptionDataAdapter in Tag, so only a freshly
            // inflated row creates a new one.
            var view = convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.qbank_initial_test_options, parent, false);

            if (view.Tag is not TestDescriptionDataAdapter description)
            {
                description = new TestDescriptionDataAdapter(view);
                view.Tag = description;
            }

            var version = viewModel.Versions[position];
            // The start action captures this position's version, so a recycled row starts the
            // version it now shows. It passes CancellationToken.None, so the start is never
            // cancelled from here.
            description.UpdateData(version, () => StartTestHelper.StartTest(version, CancellationToken.None));

            return view;
        }
    }
}
