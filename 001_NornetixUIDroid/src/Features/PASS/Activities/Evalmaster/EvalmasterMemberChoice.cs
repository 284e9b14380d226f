using System.Linq;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Presentation.Common.Selections;

namespace Nornetix.UI.Droid.Features.PASS.Activities.Evalmaster
{
    /// <summary>
    /// The members an evaluation can be about, one radio button each, checked as the selection
    /// holds them; a tap selects the member.
    /// </summary>
    public static class EvalmasterMemberChoice
    {
        public static void Fill(RadioGroup group, Selection<GroupMemberBrief> selection)
        {
            group.RemoveAllViews();
            foreach (var member in selection.Items)
            {
                var button = new RadioButton(group.Context)
                {
                    Text = member.User.GetQualifiedName(),
                    Checked = selection.IsSelected(member)
                };
                button.Click += (sender, e) => selection.Select(member);
                group.AddView(button);
            }
        }
    }
}
