/*
 * Shows a person's primary practice as a title and a logo. SetLogo loads the logo from the web
 * when the string is an absolute http or https URL, and otherwise shows the bundled practice_small
 * drawable.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Helpers;
using Android.Widget;
using System;

namespace Nornetix.UI.Droid.Fragments.Person;

public class PersonPrimaryPracticeViewHolder : RecyclerView.ViewHolder
{
    public TextView Title { get; }
    
    public ImageView Logo { get; }

    public PersonPrimaryPracticeViewHolder(View itemView) : base(itemView)
    {
        Title = itemView.FindViewById<TextView>(Resource.Id.title);
        Logo = itemView.FindViewById<ImageView>(Resource.Id.logo);
    }
    
    public static PersonPrimaryPracticeViewHolder Create(ViewGroup parent)
    {
        var view = LayoutInflater.From(parent.Context)
            .Inflate(Resource.Layout.PersonPrimaryPracticeItem, parent, false);
        return new PersonPrimaryPracticeViewHolder(view);
    }
    
    public void SetLogo(string practiceLogo)
    {
        var isUrl = false;
        
        // Null or empty input skips parsing and goes straight to the fallback image.
        if (!string.IsNullOrEmpty(practiceLogo))
        {
            // A relative path such as "img/logo.png" fails the absolute parse. A "file:" or "ftp:"
            // URI parses but fails the scheme check. Both end up with the fallback image.
            isUrl = Uri.TryCreate(practiceLogo, UriKind.Absolute, out var uriResult)
                    && (uriResult.Scheme.Equals(Uri.UriSchemeHttp)
                    || uriResult.Scheme.Equals(Uri.UriSchemeHttps));
        }

        if (isUrl)
        {
            Logo.GetImageBitmapFromUrl(practiceLogo);
        }
        else
        {
            Logo.SetImageResource(Resource.Drawable.practice_small);
        }
        
        // A layout pass is requested after the image source changes.
        Logo.RequestLayout();
    }
}
