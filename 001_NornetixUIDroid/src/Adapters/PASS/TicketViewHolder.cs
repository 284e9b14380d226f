/*
 * One view holder renders three model kinds into a single ticket layout: a generic ticket, a skill
 * evaluation, and a monthly evaluation ticket. Initialize caches the views, and each UpdateData
 * first fills the sender part: avatar through Glide, full name, and pass preview. It then fills
 * either skill fields (skill and procedure titles, a visible level number, one band color) or
 * monthly fields (the month, a fixed "EvalMaster" label, hidden level views, an optional draft
 * tag, another band color). Only the Ticket overload records its model, so the other two
 * IsThisIsCurrentModel overloads always return false. Several views are null-checked so layouts
 * without them can use this holder.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;

using Java.Lang;

using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.BusinessLogic.SkillMaster.Evaluation;
using Nornetix.Core.BusinessLogic.Tickets;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Presentation.Evalmaster;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Adapters.Base;

namespace Nornetix.UI.Droid.Adapters.PASS
{
    public class TicketViewHolder : Java.Lang.Object, IViewHolder<Ticket>, IViewHolder<SkillEvaluation>, IViewHolder<MonthlyEvaluationTicket>
    {
        /// <summary>
        /// Only UpdateData(Ticket) assigns this, so after a SkillEvaluation or monthly bind it
        /// still holds the last Ticket.
        /// </summary>
        private Ticket model;

        private TextView name;
        private TextView description;

        private TextView ticketDescription;
        private TextView ticketName;

        private TextView levelNumber;

        private ImageView avatar;

        private View bottomBackground;

        private View level;
        private View levelLine;

        private TextView tag;

        public void Initialize(View view)
        {
            name = view.FindViewById<TextView>(Resource.Id.username);
            description = view.FindViewById<TextView>(Resource.Id.description);

            ticketDescription = view.FindViewById<TextView>(Resource.Id.title1);
            ticketName = view.FindViewById<TextView>(Resource.Id.title2);

            level = view.FindViewById<View>(Resource.Id.level);
            levelNumber = view.FindViewById<TextView>(Resource.Id.levelNumber);

            bottomBackground = view.FindViewById(Resource.Id.bottom);

            levelLine = view.FindViewById(Resource.Id.levelLine);

            avatar = view.FindViewById<ImageView>(Resource.Id.avatar);

            tag = view.FindViewById<TextView>(Resource.Id.ticketTagText);
        }

        public bool IsThisIsCurrentModel(Ticket model)
        {
            return this.model == model;
        }

        public void UpdateData(Ticket model)
        {
            this.model = model;

            SetMemberFields(model.Sender);

            // For any other ticket type, only the member fields change, and the ticket fields keep
            // whatever a previous bind on this recycled holder left.
            if (model.Type == TicketType.SkillEvaluation)
            {
                SetSkillTicketFields(model.SkillTicket.Skill, model.SkillTicket.Procedure, model.SkillTicket.Level);
            }
            else if (model.Type == TicketType.MonthlyEvaluation)
            {
                SetMETicketFields(model.MonthlyTicket);
            }
        }

        public void UpdateData(SkillEvaluation model)
        {
            SetMemberFields(model.User);
            SetSkillTicketFields(model.Skill, model.Procedure, model.Level);
        }

        public bool IsThisIsCurrentModel(SkillEvaluation model)
        {
            // Always false, because this overload stores no model.
            return false;
        }

        public void UpdateData(MonthlyEvaluationTicket model)
        {
            SetMemberFields(model.Sender);
            SetMETicketFields(model);
        }

        public bool IsThisIsCurrentModel(MonthlyEvaluationTicket model)
        {
            return false;
        }

        private void SetMemberFields(GroupMemberBrief member)
        {
            // Glide shows the gray fallback drawable when the profile picture is null.
            Glide
                .With(avatar)
                .Load(member.User.ProfilePicture)
                .Fallback(Resource.Drawable.circle_user_thumb_60dp_gray)
                .Into(avatar);
            name.Text = member.User.GetFullName();
            // A missing Properties or Pass leaves the description text null.
            description.Text = member.Properties?.Pass?.Preview();
        }

        private void SetSkillTicketFields(ObjectLink skill, ObjectLink procedure, int level)
        {
            // The tag is cleared and hidden because a recycled holder may still show a draft tag
            // from a monthly bind.
            tag.Visibility = ViewStates.Gone;
            tag.Text = string.Empty;

            // These views are checked for null so that a layout without them still binds.
            if (levelLine != null)
            {
                levelLine.Visibility = ViewStates.Visible;
            }

            if (this.level != null)
            {
                this.level.Visibility = ViewStates.Visible;
            }

            if (ticketName != null)
            {
                ticketName.Text = skill.Title;
            }
            if (ticketDescription != null)
            {
                ticketDescription.Text = procedure.Title;
            }
            if (levelNumber != null)
            {
                // For example, a level of 3 is shown as "3".
                levelNumber.Text = level.ToString();
            }

            bottomBackground?.SetBackgroundColor(Color.Rgb(101, 121, 167));
        }

        private void SetMETicketFields(MonthlyEvaluationTicket monthlyTicket)
        {
            // The tag is visible only when DraftTag is non-null.
            tag.Visibility = monthlyTicket.DraftTag == null ? ViewStates.Gone : ViewStates.Visible;
            tag.Text = monthlyTicket.DraftTag.GetDraftTagString();

            if (levelLine != null)
            {
                // Invisible rather than Gone keeps the level views' space in the layout, so the
                // row keeps the same shape as skill tickets.
                levelLine.Visibility = ViewStates.Invisible;
            }
            if (level != null)
            {
                level.Visibility = ViewStates.Invisible;
            }

            if (ticketName != null)
            {
                // The evaluation period is shown as a month string in place of a skill title.
                ticketName.Text = monthlyTicket.Period.AsMonthString();
            }
            if (ticketDescription != null)
            {
                ticketDescription.Text = "EvalMaster";
            }

            // The monthly band color differs from the skill color set in SetSkillTicketFields,
            // which makes the two ticket kinds distinguishable.
            bottomBackground?.SetBackgroundColor(Color.Rgb(196, 170, 195));
        }
    }
}
