/*
 * Shows one test run row. Bind sets the title and description text once, while the icon and score
 * text can be refreshed alone through BindState when only the run's state changes. A tap on the
 * row runs the current OnClick, if any. Create inflates the test layout, and the constructor is
 * private.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Features.QBank;
using Nornetix.Core.Presentation.QBank;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    public class TestItemHolder : RecyclerView.ViewHolder, IDecoratedItem
    {
        private readonly ImageView icon;
        private readonly TextView title;
        private readonly TextView info;
        private readonly TextView score;

        private TestItemHolder(View itemView) : base(itemView)
        {
            icon = itemView.FindViewById<ImageView>(Resource.Id.testIcon);
            title = itemView.FindViewById<TextView>(Resource.Id.title);
            info = itemView.FindViewById<TextView>(Resource.Id.info);
            score = itemView.FindViewById<TextView>(Resource.Id.score);
            Separator = itemView.FindViewById(Resource.Id.separator);

            itemView.Click += (sender, args) => { OnClick?.Invoke(); };
        }

        public View Separator { get; }
        public Action OnClick { get; set; }

        public void Bind(UserTestRunBrief data)
        {
            title.Text = data.Title;
            info.Text = data.Description;
            BindState(data);
        }

        public void BindState(UserTestRunBrief data)
        {
             // The icon depends on both the test kind and the run's current state snapshot.
             // data.TestInfo, data.TestRun and its StateSnapshot are all dereferenced here, so
             // none may be null.
             icon.SetTestIcon(data.TestInfo.Kind, data.TestRun.StateSnapshot.State);
             score.Text = data.Score;
        }

        public static TestItemHolder Create(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_test, parent, false);
            return new TestItemHolder(view);
        }
    }
}
