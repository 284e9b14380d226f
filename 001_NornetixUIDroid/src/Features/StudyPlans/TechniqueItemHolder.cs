/*
 * Shows one technique row: a thumbnail tinted by the technique's specialty color, the title, and
 * the authors' full names as the subtitle. The DayTechnique overload just unwraps its technique
 * and takes the same path. Create inflates the technique layout, and the constructor is private.
 */
using System.Linq;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Techniques;
using Nornetix.Core.Presentation.Common.UITheme;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    public class TechniqueItemHolder : RecyclerView.ViewHolder, IDecoratedItem
    {
        public ImageView Thumbnail { get; }
        public TextView Title { get; }
        public TextView Subtitle { get; }
        public View Separator { get; }

        private TechniqueItemHolder(View itemView) : base(itemView)
        {
            Thumbnail = itemView.FindViewById<ImageView>(Resource.Id.thumbnail);
            Title = itemView.FindViewById<TextView>(Resource.Id.title);
            Subtitle = itemView.FindViewById<TextView>(Resource.Id.subtitle);
            Separator = itemView.FindViewById(Resource.Id.separator);
        }

        public void SetTechnique(DayTechnique data)
        {
            SetTechnique(data.Technique);
        }
        
        public void SetTechnique(TechniqueGuideBrief technique)
        {
            // When there is no specialty, technique.Specialty?.Id yields null, and that null is
            // passed on to GetSpecialtyColor.
            ImageViewCompat.SetImageTintList(Thumbnail, ColorStateList.ValueOf(ColorSchema.Current.GetSpecialtyColor(technique.Specialty?.Id).HexAsColor()));
            Title.Text = technique.Title;
            // Names are joined with ", ", so two authors give "First Last, First Last". For a null
            // or empty list the next line hides the subtitle, since a null Count compared with 0
            // is false.
            Subtitle.Text = string.Join(", ", technique.Authors.SelfOrEmpty().Select(u => u.GetFullName()).ToArray());
            Subtitle.Visibility = technique.Authors?.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        public static TechniqueItemHolder Create(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_technique, parent, false);
            return new TechniqueItemHolder(view);
        }
    }
}
