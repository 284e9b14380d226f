/*
 * Fills a group member row with the name as last name, comma, first name, the PGY value from the
 * member's pass properties, and an avatar. The avatar loads from the profile picture URL when
 * there is one; otherwise a grey placeholder tinted white is shown. Initialize must run before
 * UpdateData, and IsThisIsCurrentModel compares by reference with the last model bound.
 */
using Android.OS;
using Android.Widget;
using Nornetix.Core.Data.Groups;
using Android.Graphics;
using Android.Content.Res;
using System;
using Android.Views;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Adapters.Dashboard;
using Nornetix.Core.Presentation;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide.RequestEvaluation;

public class GroupMemberBriefViewHolder : Java.Lang.Object, IViewHolder<GroupMemberBrief>
{
    private TextView name;
    private TextView position;
    private ImageView avatar;

    public GroupMemberBrief Model { get; set; }

    public void Initialize(View view)
    {
        name = view.FindViewById<TextView>(Resource.Id.text1);
        position = view.FindViewById<TextView>(Resource.Id.Position);
        avatar = view.FindViewById<ImageView>(Resource.Id.avatar);
    }

    public bool IsThisIsCurrentModel(GroupMemberBrief model)
    {
        return (Model == model);
    }

    public void UpdateData(GroupMemberBrief model)
    {        
        Model = model;

        // Model is stored before this check, so a layout lacking any of the three views still
        // records the current model but draws nothing.
        if (name == null || avatar == null || position == null)
            return;

        // With a null model or user, both null parts concatenate as empty strings and the text
        // reads just ", ".
        name.Text = model?.User?.LastName + ", " + model?.User?.FirstName;
        position.Text = model?.Properties?.Pass?.PGY;

        var image = model?.User?.ProfilePicture;
        if(image != null)
        {
            avatar.GetImageBitmapFromUrl(image, null);
            // On API 21 and up, the white tint left by the placeholder is cleared so the
            // downloaded photo keeps its own colours.
            if ((int)Build.VERSION.SdkInt >= 21)                        
                avatar.ImageTintList = (ColorStateList)null;
                        
        }
        else
        {
            avatar.SetImageResource(Resource.Drawable.userpick_grey);
            // Mutate detaches this drawable's state from other users of the same resource before
            // it is tinted.
            avatar.Drawable.Mutate();
            if((int)Build.VERSION.SdkInt >= 21) 
                avatar.ImageTintList = ColorStateList.ValueOf(Color.White);
        }
    }
}
