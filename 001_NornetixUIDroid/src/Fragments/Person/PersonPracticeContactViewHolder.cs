/*
 * Shows a person's practice contact details: phone, fax and an address with a map preview.
 * SetValue fills the row from a UserInfo and hides the phone pair or the fax pair when its value
 * is empty. The holder implements IRecycledObserver, so when the row is recycled the map preview
 * is cleared through OnRecycle.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using Nornetix.Core.Data.Users;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Fragments.Person;

public class PersonPracticeContactViewHolder : RecyclerView.ViewHolder, IRecycledObserver
{
    public TextView PhoneLabel { get; }
    
    public TextView PhoneValue { get; }
    
    public TextView FaxLabel { get; }
    
    public TextView FaxValue { get; }
    
    public TextView Address { get; }

    public MapPreview MapView { get; }

    public PersonPracticeContactViewHolder(View itemView) : base(itemView)
    {
        PhoneLabel = itemView.FindViewById<TextView>(Resource.Id.phone_label);
        PhoneValue = itemView.FindViewById<TextView>(Resource.Id.phone);
        FaxLabel = itemView.FindViewById<TextView>(Resource.Id.fax_label);
        FaxValue = itemView.FindViewById<TextView>(Resource.Id.fax);
        Address = itemView.FindViewById<TextView>(Resource.Id.address);
        MapView = itemView.FindViewById<MapPreview>(Resource.Id.map);
    }

    public static PersonPracticeContactViewHolder Create(ViewGroup parent)
    {
        var view = LayoutInflater.From(parent.Context)
            .Inflate(Resource.Layout.PersonPracticeItem, parent, false);
        return new PersonPracticeContactViewHolder(view);
    }

    /// <summary>
    /// Clearing the map stops a reused row from briefly showing the previous person's location.
    /// </summary>
    public void OnRecycle()
    {
        MapView.Clear();
    }

    public void SetValue(UserInfo data)
    {
        // The label and its value are shown or hidden together. A null UserProfileInfo counts as
        // empty, so both are hidden.
        PhoneLabel.Visibility = PhoneValue.Visibility = string.IsNullOrEmpty(data.UserProfileInfo?.OfficePhone) ?
            Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
        
        FaxLabel.Visibility = FaxValue.Visibility = string.IsNullOrEmpty(data.UserProfileInfo?.Fax) ?
            Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
        
        PhoneValue.Text = data.UserProfileInfo?.OfficePhone;
        FaxValue.Text = data.UserProfileInfo?.Fax;

        // The address string feeds both the map preview and the text line.
        var address = AddressHelper.GetMapAddress(data);

        if (!string.IsNullOrEmpty(address))
        {
            MapView.SetAddress(address);
            Address.Text = address;
        }
        else
        {
            // With no address, both the address text and the map are hidden.
            Address.Visibility = MapView.Visibility = Android.Views.ViewStates.Gone;
        }
    }
}
