/*
 * Inflates the grading layout, sets the localized captions, then binds it to GradeSkillViewModel
 * in OnViewCreated. Radio buttons built from Options set Grade, and comment edits set Comment.
 * Bindings redraw the load state, the ticket fields, the comment errors and the visibility of the
 * when-and-where text. Commands drive the skill name, submit, decline and visual sign buttons. All
 * bindings join Bindings.
 */
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Skills.Evaluation;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Fragments.Skills;

/// <summary>
/// Grading a skill a member asked to be evaluated on: who and which skill, when and where (folded
/// by a tap on the skill), the visual sign, the three grades, the comment (required for Try Again, its error shown under it), submit and
/// decline.
/// </summary>
[NavigatableFragment(typeof(GradeSkillViewModel))]
public class GradeSkillFragment : BaseViewModelFragment2<GradeSkillViewModel>, INavigationItemHost
{
    private TextView user;
    private TextView skill;
    private TextView info;
    private RadioGroup grades;
    private EditText comment;
    private TextView commentError;
    private Button submit;
    private Button decline;
    private Button visualSign;

    public NavigationItem NavigationItem { get; } = new NavigationItem();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_grade_skill, container, false);
        user = view.FindViewById<TextView>(Resource.Id.grade_skill_user);
        skill = view.FindViewById<TextView>(Resource.Id.grade_skill_name);
        info = view.FindViewById<TextView>(Resource.Id.grade_skill_info);
        grades = view.FindViewById<RadioGroup>(Resource.Id.grade_skill_options);
        comment = view.FindViewById<EditText>(Resource.Id.grade_skill_comment);
        comment.Hint = Localizer.Localize("Comment");
        commentError = view.FindViewById<TextView>(Resource.Id.grade_skill_comment_error);
        submit = view.FindViewById<Button>(Resource.Id.grade_skill_submit);
        submit.Text = Localizer.Localize("Submit");
        decline = view.FindViewById<Button>(Resource.Id.grade_skill_decline);
        decline.Text = Localizer.Localize("Decline");
        visualSign = view.FindViewById<Button>(Resource.Id.grade_skill_visual_sign);
        return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // The title is read once, when the view is created.
        NavigationItem.Title = ViewModel.Title;

        // Each option's Value is the caption and its Key is the grade stored on tap.
        foreach (var option in ViewModel.Options)
        {
            var button = new RadioButton(Context) { Text = option.Value };
            // Only a tap sets the grade; no button is checked from the view model here.
            button.Click += (sender, e) => ViewModel.Grade = option.Key;
            grades.AddView(button);
        }

        // Every text change copies the whole text into the view model.
        comment.TextChanged += (sender, e) => ViewModel.Comment = comment.Text;

        Bindings.Add(
            this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
            this.SetBinding(() => ViewModel.IsLoaded).WhenSourceChanges(ShowTicket),
            this.SetBinding(() => ViewModel.WaitingForComment).WhenSourceChanges(ShowCommentError),
            this.SetBinding(() => ViewModel.Expanded).WhenSourceChanges(() => info.Visibility = ViewModel.Expanded ? ViewStates.Visible : ViewStates.Gone));
        // The skill's name folds and unfolds when and where it was performed.
        Bindings.Add(skill.SetCommandEx(ViewModel.Toggle), submit.SetCommandEx(ViewModel.Submit), decline.SetCommandEx(ViewModel.Decline), visualSign.SetCommandEx(ViewModel.ViewVisualSign));
    }

    private void ShowTicket()
    {
        var ticket = ViewModel.Ticket;
        // Any missing link in the ticket, user or skill gives null, which shows as empty text.
        user.Text = ticket?.User?.User?.GetQualifiedName();
        skill.Text = ticket?.Skill?.Title;
        info.Text = ViewModel.GetInfo();
        // The member's visual sign, when the ticket has one, opens as media.
        visualSign.Visibility = ViewModel.VisualSign != null ? ViewStates.Visible : ViewStates.Gone;
    }

    private void ShowCommentError()
    {
        // The comment's errors are joined one per line, e.g. two errors give two lines and a
        // visible label; none hide the label.
        var errors = ViewModel.GetErrors(nameof(ViewModel.Comment)).Cast<object>().ToList();
        commentError.Text = string.Join(System.Environment.NewLine, errors);
        commentError.Visibility = errors.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
    }
}
