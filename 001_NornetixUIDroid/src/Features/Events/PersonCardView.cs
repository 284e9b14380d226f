/*
 * A person card with an oval avatar, a name line and two detail lines, all inflated from a merge
 * layout into this ConstraintLayout. Both constructors go through Initialize, which inflates and
 * caches the child views, so the public properties are set once construction finishes. SetName
 * shows the name in a fixed color, with an optional title appended after a space in the default
 * text color.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Events;

public class PersonCardView : ConstraintLayout
{
    public PersonCardView(Context context) : base(context)
    {
        Initialize(context, null);
    }

    public PersonCardView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
        Initialize(context, attrs);
    }

    public FeaturedAvatarView Photo { get; private set; }
    public TextView Name { get; private set; }
    public TextView Details1 { get; private set; }
    public TextView Details2 { get; private set; }

    public void SetName(string name, string title)
    {
        Name.SetText(GetFormattedName(name, title), TextView.BufferType.Normal);
    }

    private static ISpanned GetFormattedName(string name, string title)
    {
        // The color span covers only the appended name, exclusive on both ends, so later text such
        // as the title stays uncolored. Example: name "X" and title "Y" give "X Y" with only "X"
        // colored; a null or empty title leaves just the colored name.
        var student = new SpannableStringBuilder();
        student.Append(name, new ForegroundColorSpan("#3C71A8".HexAsColor()), SpanTypes.ExclusiveExclusive);
        if (!string.IsNullOrEmpty(title))
        {
            student.Append(" ");
            student.Append(title);
        }
        return student;
    }

    private void Initialize(Context context, IAttributeSet? attrs)
    {        
        // Inflating a merge root into this adds the layout's children directly to the card, which
        // is why FindViewById works on the card right after.
        View.Inflate(context, Resource.Layout.merge_events_listing_person, this);
        
        Photo = FindViewById<FeaturedAvatarView>(Resource.Id.avatar);
        Name = FindViewById<TextView>(Resource.Id.name);
        Details1 = FindViewById<TextView>(Resource.Id.details_1);
        Details2 = FindViewById<TextView>(Resource.Id.details_2);
        
        Photo.MakeOval();
    }
}
