/*
 * Binds a list of SearchHit items to list rows. Each row shows a type prefix label, the title, and
 * either a tinted icon for the hit type or a round avatar for users, loaded with Glide. GetItem
 * and GetItemId both return the position, so callers read the hit itself from Collection. Rows are
 * recycled through convertView, so the icon branch and the user branch each set the visibility of
 * both image views.
 */
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Nornetix.Core.Data.Searching;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Presentation.Common.UITheme;
using ILogger = Nornetix.CrossCutting.Logging.ILogger;

namespace Nornetix.UI.Droid.Features.Search;

[Obsolete("Remove after merger with MOB-3410-D10 (android post case)")]
public class SearchDataAdapter(IList<SearchHit> collection) : BaseAdapter
{
    public IList<SearchHit> Collection { get; } = collection;

    public override int Count => Collection.Count;

    public override Java.Lang.Object GetItem(int position)
    {
        // The int position is wrapped as a Java object, not the SearchHit.
        return position;
    }

    public override long GetItemId(int position)
    {
        return position;
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        // Passing parent with attachToRoot false gives the row the parent's layout params and
        // leaves attaching to the list.
        View view = convertView ?? LayoutInflater.From(parent.Context)!
            .Inflate(Resource.Layout.SearchResultItem, parent, false);

        var hit = Collection[position];

        var subtitle = hit.GetPrefix();

        var itemtype = view.FindViewById<TextView>(Resource.Id.itemtype)!;

        // Gone rather than Invisible, so an empty or null prefix takes up no space in the row.
        itemtype.Visibility = string.IsNullOrEmpty(subtitle) ? ViewStates.Gone : ViewStates.Visible;
        itemtype.Text = subtitle;

        view.FindViewById<TextView>(Resource.Id.title)!.Text = hit.Title;

        var iconImageView = view.FindViewById<AndroidX.AppCompat.Widget.AppCompatImageView>(Resource.Id.icon);
        var imageView = view.FindViewById<AndroidX.AppCompat.Widget.AppCompatImageView>(Resource.Id.image);

        var iconRes = GetIcon(hit.Type);
        // A result of 0 is GetIcon's marker for a type with no drawable, such as "User".
        if (iconRes != 0)
        {
            iconImageView!.SetImageResource(iconRes);

            // Test hits always use one fixed colour. Every other type is tinted with its
            // category's specialty colour.
            var color = GetTintColor(hit);
            AndroidX.Core.Widget.ImageViewCompat.SetImageTintList(iconImageView,
                Android.Content.Res.ColorStateList.ValueOf(color));

            iconImageView.Visibility = ViewStates.Visible;
            imageView!.Visibility = ViewStates.Gone;
        }
        else if (hit.Type == "User")
        {
            iconImageView!.Visibility = ViewStates.Gone;
            imageView!.Visibility = ViewStates.Visible;

            imageView.MakeOval();

            var url = hit.IconUrl!;
            // A blank URL loads a flat colour drawable instead, so a recycled row never keeps the
            // previous user's avatar.
            var glide = !url.IsNullOrWhiteSpaceString() ? Glide.With(imageView)!.Load(url) : Glide.With(imageView)!.Load(new Android.Graphics.Drawables.ColorDrawable("#EFEFF4".HexAsColor()));
            // Override makes Glide decode the image at 32dp in pixels, the size it is shown at.
            glide!.Override(32.Dp().Px).Into(imageView);
        }
        else
        {
            // Unknown types are only logged. Both image views keep whatever visibility the
            // recycled row had.
            ObjectFactory.Instance.Get<ILogger>().Debug($"Cannot render search result image [{hit.Type}]");
        }

        return view;

        int GetIcon(string hitType)
        {
            if (hitType == "Topic")
            {
                return Resource.Drawable.Search_Icon_Topic;
            }

            if (hitType == "Topic.TechniqueGuide")
            {
                return Resource.Drawable.Search_Icon_Technique;
            }

            if (hitType == "Case")
            {
                return Resource.Drawable.Search_Icon_Case;
            }

            if (hitType == "Post")
            {
                return Resource.Drawable.Search_Icon_Post;
            }

            if (hitType == "Question")
            {
                return Resource.Drawable.Search_Icon_Question;
            }

            if (hitType == "Test")
            {
                return Resource.Drawable.Search_Icon_Test;
            }

            // 0 is never a valid resource id, so it safely means that no icon exists for this
            // type.
            return 0;
        }

        Android.Graphics.Color GetTintColor(SearchHit hit)
        {
            return Android.Graphics.Color.ParseColor(
                hit.Type == "Test" ? "#79c969" : ColorSchema.Current.GetSpecialtyColor(hit.Category));
        }
    }
}
