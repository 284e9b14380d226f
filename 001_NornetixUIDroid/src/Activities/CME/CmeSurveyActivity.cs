/*
 * Drives the survey screen for CmeSurveyViewModel. The activity listens to the view model's
 * operation start, success and failure events and to UserReplied, and UpdateState recomputes the
 * user text, counter and buttons from view model state each time. The pager adapter is built after
 * the first successful Load, when there is at least one question. Any successful operation other
 * than Load closes the screen.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Groups;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Adapters.CME;
using Nornetix.UI.Droid.Controls;

namespace Nornetix.UI.Droid.Activities.CME
{
    /// <summary>
    /// A CME program's survey: one page per question with its choices, the count of questions
    /// still unanswered, and Save (a draft) and Submit, which is enabled once every question has
    /// an answer. The screen closes once the answers are saved or submitted.
    /// </summary>
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Label = "CmeSurveyActivity")]
    [NavigatableActivity(typeof(CmeSurveyViewModel))]
    public class CmeSurveyActivity : BaseViewModelActivity<CmeSurveyViewModel>
    {
        private LoopViewPager pager;
        private TextView notReplied;
        private TextView user;
        private CheckBox userReviewed;
        private Button save;
        private Button submit;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_cme_survey);

            CreateToolbar();
            CustomToolbar.SetMenuVisible(false);

            pager = FindViewById<LoopViewPager>(Resource.Id.cme_survey_pager);
            notReplied = FindViewById<TextView>(Resource.Id.cme_survey_not_replied);
            save = FindViewById<Button>(Resource.Id.cme_survey_save);
            submit = FindViewById<Button>(Resource.Id.cme_survey_submit);
            user = FindViewById<TextView>(Resource.Id.cme_survey_user);
            userReviewed = FindViewById<CheckBox>(Resource.Id.cme_survey_user_reviewed);
            userReviewed.Text = Localizer.Localize("PoclSurveyCheckContacts");
            // The check box writes into the view model on each click; the view model's value is
            // never read back into it.
            userReviewed.Click += (sender, e) => ViewModel.UserInfoReviewed = userReviewed.Checked;
            save.Text = Localizer.Localize("Save");
            submit.Text = Localizer.Localize("Submit");
            save.Click += Save_Click;
            submit.Click += Submit_Click;

            ViewModel.OnOperationStart += ViewModel_OnOperationStart;
            ViewModel.OnOperationSucceed += ViewModel_OnOperationSucceed;
            ViewModel.OnOperationFailed += ViewModel_OnOperationFailed;
            ViewModel.UserReplied += ViewModel_UserReplied;
            // Running UpdateState before loading leaves Save and Submit disabled and the counter
            // blank while Loaded is false.
            UpdateState();

            // A load is started only when none has finished and none is running, so a load already
            // in progress is not requested again.
            if (!ViewModel.Loaded && !ViewModel.Loading)
            {
                ViewModel.Load();
            }
        }

        protected override void OnDestroy()
        {
            ViewModel.OnOperationStart -= ViewModel_OnOperationStart;
            ViewModel.OnOperationSucceed -= ViewModel_OnOperationSucceed;
            ViewModel.OnOperationFailed -= ViewModel_OnOperationFailed;
            ViewModel.UserReplied -= ViewModel_UserReplied;
            save.Click -= Save_Click;
            submit.Click -= Submit_Click;
            base.OnDestroy();
        }

        private void Save_Click(object sender, EventArgs e) => ViewModel.SaveDraft();

        private void Submit_Click(object sender, EventArgs e) => ViewModel.Submit();

        private void ViewModel_OnOperationStart(CmeSurveyViewModel.ActionType action)
        {
            // Both buttons stay disabled until the next success or failure runs UpdateState.
            RunOnUiThread(() =>
            {
                save.Enabled = false;
                submit.Enabled = false;
            });
        }

        private void ViewModel_OnOperationSucceed(CmeSurveyViewModel.ActionType action)
        {
            RunOnUiThread(() =>
            {
                // Success of SaveDraft or Submit ends the screen; only a successful Load keeps it
                // open.
                if (action != CmeSurveyViewModel.ActionType.Load)
                {
                    Finish();
                    return;
                }

                CustomToolbar.Title = ViewModel.Title;
                // The null check keeps one adapter across repeated loads. With zero questions the
                // pager stays empty.
                if (pager.Adapter == null && ViewModel.QuestionsCount > 0)
                {
                    pager.Adapter = new CmeSurveyFragmentAdapter(ViewModel, SupportFragmentManager);
                    pager.InitLoopIndicators(FindViewById<LinearLayout>(Resource.Id.cme_survey_indicators));
                }
                UpdateState();
            });
        }

        private void ViewModel_OnOperationFailed(CmeSurveyViewModel.ActionType action)
        {
            // After a failure UpdateState re-enables the buttons according to Loaded and the
            // unanswered count.
            RunOnUiThread(UpdateState);
        }

        private void ViewModel_UserReplied()
        {
            RunOnUiThread(UpdateState);
        }

        private void UpdateState()
        {
            // The details step: the user's contacts as the survey holds them, to review before submitting.
            var info = ViewModel.UserInfo;
            // Without user info the text is blank. Otherwise it has three lines: name, surname and
            // degree, each with its localized label.
            user.Text = info == null ? string.Empty
                : $"{Localizer.Localize("PoclSurveyUserName")}: {info.FirstName}\n{Localizer.Localize("PoclSurveyUserSurname")}: {info.LastName}\n{Localizer.Localize("PoclSurveyUserDegree")}: {info.Title}";
            // The review check box is hidden whenever there is no user info to review.
            userReviewed.Visibility = info == null ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
            notReplied.Text = ViewModel.Loaded
                ? GetString(Resource.String.cme_survey_not_replied, ViewModel.NotRepliedCount, ViewModel.QuestionsCount)
                : string.Empty;
            save.Enabled = ViewModel.Loaded;
            // Save needs only a loaded survey. Submit also needs zero unanswered questions: with
            // 10 questions and 2 unanswered it stays disabled.
            submit.Enabled = ViewModel.Loaded && ViewModel.NotRepliedCount == 0;
        }
    }
}
