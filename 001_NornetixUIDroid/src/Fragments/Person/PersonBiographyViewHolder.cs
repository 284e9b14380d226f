/*
 * Holds the biography text view for one row of a person's RecyclerView. The static Create inflates
 * the StampCell layout and wraps it in a new holder.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Android.Widget;

namespace Nornetix.UI.Droid.Fragments.Person;

public class PersonBiographyViewHolder : RecyclerView.ViewHolder
{
    public TextView Biography { get; }

    public PersonBiographyViewHolder(View itemView) : base(itemView)
    {
        Biography = itemView.FindViewById<TextView>(Resource.Id.text);
    }

    public static PersonBiographyViewHolder Create(ViewGroup parent)
    {
        // Passing false for attachToRoot lets the RecyclerView attach the view itself, while the
        // parent still supplies its layout params.
        var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.StampCell, parent, false);
        return new PersonBiographyViewHolder(view);
    }
}
