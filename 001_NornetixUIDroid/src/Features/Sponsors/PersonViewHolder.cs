/*
 * A recycler row for one of a sponsor's people. Create inflates the row layout, the constructor
 * finds its views once and prepares the oval photo, and SetPerson refills the texts and photo each
 * time the row is bound to another person.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Users;
using Nornetix.UI.Droid.Controls;

namespace Nornetix.UI.Droid.Features.Sponsors
{
    /// <summary>
    /// Row of one of the sponsor's people: round photo, name with title, specialty and city.
    /// </summary>
    public class PersonViewHolder : RecyclerView.ViewHolder
    {
        private PersonViewHolder(View itemView) : base(itemView)
        {
            PhotoView = itemView.FindViewById<FeaturedAvatarView>(Resource.Id.profilePhoto);
            // The photo is made oval before the placeholder is set, so the placeholder shows in
            // the oval shape.
            PhotoView.MakeOval();
            // A grey, centre-cropped image stands in the oval until the picture loads.
            var avatar = new AppCompatImageView(itemView.Context);
            avatar.SetScaleType(ImageView.ScaleType.CenterCrop);
            avatar.SetBackgroundColor(Color.ParseColor("#d9d9d9"));
            PhotoView.PutAvatar(avatar);

            Name = itemView.FindViewById<TextView>(Resource.Id.name);
            Specialty = itemView.FindViewById<TextView>(Resource.Id.specialty);
            City = itemView.FindViewById<TextView>(Resource.Id.city);
        }

        public FeaturedAvatarView PhotoView { get; }

        public TextView Name { get; }

        public TextView Specialty { get; }

        public TextView City { get; }

        public static PersonViewHolder Create(ViewGroup parent)
        {
            // Inflated with attachToRoot false because the RecyclerView adds the row to itself.
            return new PersonViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_sponsor_person, parent, false));
        }

        public void SetPerson(UserInfo person)
        {
            // Name and title are combined by GetNameWithTitle into a single text.
            Name.Text = person.GetNameWithTitle();
            Specialty.Text = person.Specialty;
            City.Text = person.City;
            // The picture is passed together with the person's Id converted to an int.
            PhotoView.SetAvatar(person.ProfilePicture, System.Convert.ToInt32(person.Id));
        }
    }
}
