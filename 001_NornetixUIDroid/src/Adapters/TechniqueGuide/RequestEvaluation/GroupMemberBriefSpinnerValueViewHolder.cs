/*
 * Binds a spinner row that shows either a group member's full name or a plain string in the same
 * name text view, so one holder serves both kinds of entry. Initialize must run first, since both
 * UpdateData overloads write to the view it finds.
 */
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data.Groups;
using Nornetix.UI.Droid.Adapters.Base;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide.RequestEvaluation;

public class GroupMemberBriefSpinnerValueViewHolder
    : Java.Lang.Object, IViewHolder<GroupMemberBrief>, IViewHolder<string>
{
    private View view;
    private GroupMemberBrief model;
    private TextView text;

    public void Initialize(View view)
    {
        this.view = view;
        text = view.FindViewById<TextView>(Resource.Id.name);
    }

    public bool IsThisIsCurrentModel(GroupMemberBrief model)
    {
        return this.model == model;
    }

    public void UpdateData(GroupMemberBrief model)
    {
        this.model = model;
        text.Text = model.User.GetFullName().Trim();
    }

    public void UpdateData(string model)
    {
        text.Text = model.Trim();
    }

    public bool IsThisIsCurrentModel(string model)
    {
        // A string row always reports itself as current, because no string model is kept to
        // compare against.
        return true;
    }
}
