/*
 * Holds one hint card in a horizontal pager and shows the hint title and description of a score.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Evalmaster;
using Nornetix.UI.Droid.Extensions;
namespace Nornetix.UI.Droid.Adapters.PASS
{
    public class MSEHintViewHolder : RecyclerView.ViewHolder
    {
        private readonly Android.Widget.TextView title;
        private readonly Android.Widget.TextView description;

        public MSEHintViewHolder(View view) : base(view)
        {
            title = view.FindViewById<Android.Widget.TextView>(Resource.Id.mseTitle);
            description = view.FindViewById<Android.Widget.TextView>(Resource.Id.mseDescription);
        }

        /// <summary>
        /// When the model or its Hint is null, both text views get null text, which clears any text
        /// left from a previous binding.
        /// </summary>
        public void UpdateData(ScoreModel model)
        {
            this.title.Text = model?.Hint?.Title;
            this.description.Text = model?.Hint?.Description;
        }
    }
}
