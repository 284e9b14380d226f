/*
 * Drives the group screens of the Android app and checks what they show and which requests they
 * send. Each [Fact] registers canned answers in _routes, keyed by method and path, and clears
 * _requests where it counts them. It then either hosts a fragment in this process with Host or
 * runs one of the internal static scenarios through RunInChild. A scenario signs in, opens its
 * screen through INavigationService, taps the views it needs and returns a short text of what it
 * saw, which the fact compares. Facts that need the server's answers to change wrap _host.Respond:
 * they rewrite a route once a given request arrives, then pass every request on to the previous
 * responder.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.CME;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups;
using Nornetix.UI.Droid.Features.Groups.Analytics;
using Nornetix.UI.Droid.Fragments.CME;
using Nornetix.UI.Droid.Fragments.Skills;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// The screens of groups on the Android stand-in, hosted as ScreenJobsHost hosts them: a group's
/// home, the member's to-do list, the SAE tracker, the CME survey and the group reports.
/// </summary>
[Collection("App")]
public class GroupScreensTests : ScreenJobsHost
{
    public GroupScreensTests(AppHost host) : base(host)
    {
    }

    /// <summary>
    /// Returns the text the named scenario returns, so the name must match one of the internal
    /// static methods below.
    /// </summary>
    private string RunInChild(string scenario) =>
        // The groups' services build the site's URLs from the app's host setting, so the screen runs
        // in a process started with it.
        ChildProcess.Run(typeof(GroupScreensTests), scenario, network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

    [Fact]
    public void GroupHome_ShowsTheGroupsSectionsAndItems_AndAnItemOpensWhatItLinksTo()
    {
        // Categories give the section order, and each item joins the category named by its
        // CategoryId. The screen is therefore expected to show My Program with To Do, then
        // Analytics with Activity By Date, although the items list Analytics' item first.
        _routes["GET /5/api/groups/42/resources"] = "{\"Categories\":[{\"Id\":\"Functions\",\"Name\":\"My Program\"},{\"Id\":\"Analyze\",\"Name\":\"Analytics\"}]," +
            "\"Items\":[{\"Id\":\"ActivityByDateReport\",\"CategoryId\":\"Analyze\",\"Name\":\"Activity By Date\"},{\"Id\":\"Todo\",\"CategoryId\":\"Functions\",\"Name\":\"To Do\"}]}";
        // Cleared so only the requests of this run are checked.
        _requests.Clear();

        var shown = RunInChild(nameof(GroupHome));

        // The text before the slash is the home's rows; after it comes the fragment that tapping
        // To Do opened.
        Assert.Equal("My Program To Do Analytics Activity By Date / TodoListExFragment", shown);
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/groups/42/resources"));
    }

    /// <summary>
    /// The group's home as the group listing opens it, its rows, then its To Do item tapped.
    /// </summary>
    internal static async Task<string> GroupHome()
    {
        await SignInToSite();
        // The link's id 42 is the group in the resources URL.
        ObjectFactory.Instance.Get<INavigationService>().ShowGroupHome(new ObjectLink("42", "Residents"));
        var home = Shown<GroupHomeFragment>();
        // Both conditions are needed, because the loaded flag alone may come before the rows are
        // drawn.
        await WaitFor(() => home.ViewModel.IsLoaded && Texts(home.View).Contains("To Do"));
        // Empty texts are dropped so the rows join with single spaces.
        var rows = string.Join(" ", Texts(home.View).Where(x => !string.IsNullOrEmpty(x)));

        ((View)Descendants(home.View).OfType<TextView>().Single(x => x.Text == "To Do").Parent).PerformClick();
        await WaitFor(() => Shown<TodoListExFragment>() != null);

        // The type name of the to-do fragment shown last, or empty if none is shown.
        return $"{rows} / {Shown<TodoListExFragment>()?.GetType().Name}";
    }

    [Fact]
    public void TodoList_ShowsTheRequestsWaitingForTheMember_AndARequestOpensItsEvaluation()
    {
        // One monthly and one skill evaluation, with the skill request created later.
        _routes["GET /5/api/tickets/all"] = "{\"MonthlyEvaluations\":[{\"Id\":\"me1\",\"Sender\":{\"Id\":\"m2\",\"User\":{\"FirstName\":\"Bo\",\"LastName\":\"Ek\"}},\"Period\":{\"Year\":2026,\"Month\":11},\"CreatedOn\":\"2026-12-01T09:00:00Z\"}]," +
            "\"SkillEvaluations\":[{\"Id\":\"se1\",\"Sender\":{\"Id\":\"m3\",\"User\":{\"FirstName\":\"Cy\",\"LastName\":\"Dahl\"}},\"Procedure\":{\"Id\":\"p1\",\"Title\":\"Knee arthroscopy\"},\"Skill\":{\"Id\":\"s1\",\"Title\":\"Portal placement\"},\"Level\":2,\"CreatedOn\":\"2026-12-05T09:00:00Z\"}]}";
        _requests.Clear();

        var shown = RunInChild(nameof(TodoList));

        // Newest first (the date order): the skill request, then the monthly evaluation.
        Assert.Equal("Cy Dahl Knee arthroscopy | Bo Ek EvalMaster / GradeSkillViewModel", shown);
        // Single checks that the list loads its tickets once.
        Assert.Single(_requests, x => x.StartsWith("GET /5/api/tickets/all"));
    }

    /// <summary>
    /// The to-do list as the group home opens it, its rows, then the first one tapped: the screen
    /// of the view model it opens.
    /// </summary>
    internal static async Task<string> TodoList()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowGroupMemberTodoList(new ObjectLink("42", "Residents"));
        var todo = Shown<TodoListExFragment>();
        // One row per ticket, so two once the tickets have loaded.
        var list = todo.View.FindViewById<ListView>(Resource.Id.todo_list);
        await WaitFor(() => list.Adapter?.Count == 2);

        // Each row's sender text and title text; the skill row, for example, gives its sender
        // followed by Knee arthroscopy.
        var rows = Rows(list, Resource.Id.username, Resource.Id.title1);
        // Row 0 is the newest ticket, the skill request; Opened names the view model that its tap
        // opens.
        return $"{string.Join(" | ", rows)} / {Opened(() => list.PerformItemClick(list.Adapter.GetView(0, null, list), 0, 0))}";
    }

    [Fact]
    public void TodoList_ASkillTicketGraded_LeavesTheList()
    {
        // Kept as one constant so the rewritten ticket list still holds the same monthly
        // evaluation.
        const string monthly = "{\"Id\":\"me1\",\"Sender\":{\"Id\":\"m2\",\"User\":{\"FirstName\":\"Bo\",\"LastName\":\"Ek\"}},\"Period\":{\"Year\":2026,\"Month\":11},\"CreatedOn\":\"2026-12-01T09:00:00Z\"}";
        _routes["GET /5/api/tickets/all"] = $"{{\"MonthlyEvaluations\":[{monthly}],\"SkillEvaluations\":[{{\"Id\":\"se1\",\"Sender\":{{\"Id\":\"m3\",\"User\":{{\"FirstName\":\"Cy\",\"LastName\":\"Dahl\"}}}}," +
            "\"Procedure\":{\"Id\":\"p1\",\"Title\":\"Knee arthroscopy\"},\"Skill\":{\"Id\":\"s1\",\"Title\":\"Portal placement\"},\"Level\":2,\"CreatedOn\":\"2026-12-05T09:00:00Z\"}]}";
        // The evaluation the grading screen loads, and the server's answer to its grade.
        _routes["GET /5/api/skillevaluations/se1"] = "{\"Id\":\"se1\",\"User\":{\"Id\":\"m3\",\"User\":{\"Id\":\"u3\",\"FirstName\":\"Cy\",\"LastName\":\"Dahl\"}},\"Skill\":{\"Id\":\"s1\",\"Title\":\"Portal placement\"}}";
        _routes["PUT /5/api/skillevaluations/se1/grade"] = "{\"Id\":\"se1\",\"Grade\":{\"Value\":3,\"Comment\":\"Steady\"}}";
        // Once graded, the listener's to-do list no longer holds the ticket, as the server's.
        var respond = _host.Respond;
        // The ticket list is rewritten before the previous responder answers the grade, so any
        // later load of the list gets the monthly evaluation alone. The previous responder still
        // answers and records every request, which the PUT check below relies on.
        _host.Respond = (request, body) =>
        {
            if (request.Url.AbsolutePath == "/5/api/skillevaluations/se1/grade")
                _routes["GET /5/api/tickets/all"] = $"{{\"MonthlyEvaluations\":[{monthly}],\"SkillEvaluations\":[]}}";
            return respond(request, body);
        };

        // Before grading there are two senders; afterwards only the monthly evaluation's sender
        // remains.
        Assert.Equal("Cy Dahl | Bo Ek / Bo Ek", RunInChild(nameof(GradedTicket)));
        Assert.Contains(_requests, x => x.StartsWith("PUT /5/api/skillevaluations/se1/grade"));
    }

    /// <summary>
    /// The to-do list's skill ticket opened, graded Good with a comment and submitted; the list
    /// as it shows again once the grading screen has ended.
    /// </summary>
    internal static async Task<string> GradedTicket()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowGroupMemberTodoList(new ObjectLink("42", "Residents"));
        var todo = Shown<TodoListExFragment>();
        var list = todo.View.FindViewById<ListView>(Resource.Id.todo_list);
        await WaitFor(() => list.Adapter?.Count == 2);
        var before = Rows(list, Resource.Id.username);

        // Row 0 is the skill ticket, so its tap opens the grading screen.
        list.PerformItemClick(list.Adapter.GetView(0, null, list), 0, 0);
        var grade = Shown<GradeSkillFragment>();
        await WaitFor(() => grade.ViewModel.IsLoaded);
        // The grade is picked by its label among the screen's radio buttons.
        Descendants(grade.View).OfType<RadioButton>().Single(x => x.Text == "Good").PerformClick();
        grade.View.FindViewById<EditText>(Resource.Id.grade_skill_comment).Text = "Steady";
        grade.View.FindViewById<Button>(Resource.Id.grade_skill_submit).PerformClick();
        // The grading activity starts finishing once its submit has gone through.
        await WaitFor(() => grade.Activity.IsFinishing);
        // The grading activity is ended and the to-do list's activity brought back. The list then
        // shows one row, so it has loaded the rewritten tickets.
        EndAndReturn(grade.Activity, todo.Activity);
        await WaitFor(() => list.Adapter?.Count == 1);

        return $"{string.Join(" | ", before)} / {string.Join(" | ", Rows(list, Resource.Id.username))}";
    }

    [Fact]
    public void SaeTracker_ShowsTheProgramsSteps_AndAnExamOpensItsDetails()
    {
        // A program with two required exams, the first completed with a score of 85, and a survey
        // that is waiting.
        _routes["GET /5/api/cme/501"] = "{\"Id\":501,\"GroupName\":\"Knee SAE 2026\",\"State\":\"Started\",\"HaveSurvey\":true,\"WaitingSurvey\":true,\"SurveyId\":7," +
            "\"Tests\":[{\"TestCode\":\"SAE1\",\"Title\":\"Knee SAE part 1\",\"Required\":true,\"Score\":85,\"Completed\":true,\"Succeed\":true}," +
            "{\"TestCode\":\"SAE2\",\"Title\":\"Knee SAE part 2\",\"Required\":true}]}";
        _requests.Clear();

        var shown = RunInChild(nameof(SaeTracker));

        // The tracker's title and each exam's title and percent come first, then the survey and
        // certificate steps. After the slash come the details screen the second exam opens and its
        // button's text.
        Assert.Equal("Knee SAE 2026: Knee SAE part 1 85% | Knee SAE part 2 | Step 3: Survey | Step 4: Certificate / CmeSaeExamDetailsActivity: Knee SAE part 2 Take Quiz", shown);
        // The ? checks that the request carries a query string.
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/cme/501?"));
    }

    /// <summary>
    /// The SAE tracker as the CME list opens it, its steps' rows, then the second exam tapped and
    /// the details screen that opens.
    /// </summary>
    internal static async Task<string> SaeTracker()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowSaeTracker(501);
        // The tracker is an activity, so it is taken as the last one started.
        var tracker = (CmeSaeTrackerActivity)Instrumentation.Current.Activities.Last();
        var list = tracker.FindViewById<ListView>(Resource.Id.cme_tracker_list);
        // There are five adapter rows, but the summary reads rows 1 to 4 only.
        await WaitFor(() => list.Adapter?.Count == 5);

        var rows = Enumerable.Range(1, 4).Select(i => list.Adapter.GetView(i, null, list))
            .Select(row => $"{row.FindViewById<TextView>(Resource.Id.tracker_item_title).Text} {row.FindViewById<TextView>(Resource.Id.tracker_item_percent).Text}".Trim());
        var title = tracker.FindViewById<TextView>(Resource.Id.cme_tracker_title).Text;
        // Rows 1 and 2 are the exams, so position 2 opens the second one.
        list.PerformItemClick(list.Adapter.GetView(2, null, list), 2, 2);
        // The details screen is the activity started by that tap.
        var details = (CmeSaeExamDetailsActivity)Instrumentation.Current.Activities.Last();

        return $"{title}: {string.Join(" | ", rows)} / {details.GetType().Name}: " +
               $"{details.FindViewById<TextView>(Resource.Id.tracker_item_title).Text} {details.FindViewById<Button>(Resource.Id.cme_exam_run).Text}";
    }

    [Fact]
    public void CmeSurvey_AnsweringEachQuestionAndSubmitting_SendsTheAnswers()
    {
        // An Option question that takes one choice and a List question that takes several.
        _routes["GET /5/api/survey/cme/7"] = "{\"CmeId\":7,\"Title\":\"Course evaluation\",\"Questions\":[" +
            "{\"Id\":1,\"Question\":\"Objectives met?\",\"QuestionType\":\"Option\",\"Options\":[{\"Id\":11,\"Caption\":\"Yes\"},{\"Id\":12,\"Caption\":\"No\"}]}," +
            "{\"Id\":2,\"Question\":\"What helped?\",\"QuestionType\":\"List\",\"Options\":[{\"Id\":21,\"Caption\":\"Lectures\"},{\"Id\":22,\"Caption\":\"Cases\"}]}]}";
        _requests.Clear();

        var shown = RunInChild(nameof(CmeSurvey));

        // The unanswered count and Submit's state before and after answering, then whether the
        // survey closed.
        Assert.Equal("2 of 2 questions unanswered, Submit False / 0 of 2 questions unanswered, Submit True / closed True", shown);
        // Each record is "METHOD path body"; splitting into at most three parts keeps the JSON
        // body whole even where it holds spaces.
        var submit = _requests.Single(x => x.StartsWith("POST /5/api/survey/cme/submit")).Split(' ', 3);
        var sent = JObject.Parse(submit[2]);
        Assert.Equal(7, (int)sent["CmeId"]);
        // Each answer is shown as question id and chosen option ids: the Option question holds
        // only Yes, and the List question holds both choices.
        Assert.Equal(new[] { "1:11", "2:21,22" }, sent["DraftAnswer"]["Answers"].Select(x => $"{x["Id"]}:{string.Join(",", x["Options"])}"));
    }

    /// <summary>
    /// The survey as the tracker's survey step opens it; the first question's Yes and both of the
    /// second's choices tapped, then Submit.
    /// </summary>
    internal static async Task<string> CmeSurvey()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowSaeSurvey(7);
        // Opening the survey starts an activity, which is taken as the last one.
        var survey = (CmeSurveyActivity)Instrumentation.Current.Activities.Last();
        var state = survey.FindViewById<TextView>(Resource.Id.cme_survey_not_replied);
        var submit = survey.FindViewById<Button>(Resource.Id.cme_survey_submit);
        // The count shows once the pages are made, on the load's thread.
        await WaitFor(() => state.Text != "");
        // Read before any answer is given.
        var before = $"{state.Text}, Submit {submit.Enabled}";

        // Finds the page whose question text matches; View?. passes over pages that have no view
        // yet.
        void Answer(string question, params string[] choices)
        {
            var page = survey.SupportFragmentManager.Fragments.OfType<CmeSurveyFragment>()
                .First(x => x.View?.FindViewById<TextView>(Resource.Id.cme_survey_question).Text == question);
            var answers = page.View.FindViewById<ListView>(Resource.Id.cme_survey_answers);
            foreach (var choice in choices)
            {
                // Finds the position of the row whose caption matches the choice and clicks there.
                // On the List question each click adds its choice rather than replacing the last
                // one.
                var position = Enumerable.Range(0, answers.Adapter.Count)
                    .First(i => answers.Adapter.GetView(i, null, answers).FindViewById<TextView>(Resource.Id.answerRow).Text == choice);
                answers.PerformItemClick(answers.Adapter.GetView(position, null, answers), position, position);
            }
        }
        Answer("Objectives met?", "Yes");
        Answer("What helped?", "Lectures", "Cases");
        var after = $"{state.Text}, Submit {submit.Enabled}";

        // Submit posts the answers and closes the survey.
        submit.PerformClick();
        await WaitFor(() => survey.IsFinishing);

        return $"{before} / {after} / closed {survey.IsFinishing}";
    }

    [Fact]
    public void CmeSurvey_AnAnswerSaved_ShowsOnReopening()
    {
        // Kept as one constant so the saved draft can be added to this same survey text.
        const string survey = "{\"CmeId\":7,\"Title\":\"Course evaluation\",\"Questions\":[" +
            "{\"Id\":1,\"Question\":\"Objectives met?\",\"QuestionType\":\"Option\",\"Options\":[{\"Id\":11,\"Caption\":\"Yes\"},{\"Id\":12,\"Caption\":\"No\"}]}," +
            "{\"Id\":2,\"Question\":\"What helped?\",\"QuestionType\":\"List\",\"Options\":[{\"Id\":21,\"Caption\":\"Lectures\"}]}]}";
        _routes["GET /5/api/survey/cme/7"] = survey;
        // The listener keeps the saved draft in the survey, as the server does.
        var respond = _host.Respond;
        _host.Respond = (request, body) =>
        {
            // On a draft save, the posted DraftAnswer is put into the survey's answer, so the next
            // GET of the survey returns it with the draft.
            if (request.Url.AbsolutePath == "/5/api/survey/cme/draft")
            {
                var kept = JObject.Parse(survey);
                kept["DraftAnswer"] = JObject.Parse(body)["DraftAnswer"];
                _routes["GET /5/api/survey/cme/7"] = kept.ToString();
            }

            return respond(request, body);
        };

        var shown = RunInChild(nameof(CmeSurveySavedAndReopened));

        // One of the two questions is answered, and Yes shows as picked on reopening.
        Assert.Equal("1 of 2 questions unanswered: Yes", shown);
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/survey/cme/draft"));
    }

    /// <summary>
    /// The survey opened, its first question's Yes tapped and saved, then the survey opened again:
    /// its count and the choices it shows picked.
    /// </summary>
    internal static async Task<string> CmeSurveySavedAndReopened()
    {
        await SignInToSite();

        // Opens the survey and waits for its unanswered count, which appears once the pages are
        // made.
        async Task<CmeSurveyActivity> Open()
        {
            ObjectFactory.Instance.Get<INavigationService>().ShowSaeSurvey(7);
            var survey = (CmeSurveyActivity)Instrumentation.Current.Activities.Last();
            await WaitFor(() => survey.FindViewById<TextView>(Resource.Id.cme_survey_not_replied).Text != "");
            return survey;
        }

        // The answer list on the page of the first question.
        ListView Answers(CmeSurveyActivity survey) =>
            survey.SupportFragmentManager.Fragments.OfType<CmeSurveyFragment>()
                .First(x => x.View?.FindViewById<TextView>(Resource.Id.cme_survey_question).Text == "Objectives met?").View.FindViewById<ListView>(Resource.Id.cme_survey_answers);

        var first = await Open();
        var answers = Answers(first);
        // Position 0 is Yes.
        answers.PerformItemClick(answers.Adapter.GetView(0, null, answers), 0, 0);
        // Save rather than Submit: it posts the draft and closes the survey.
        first.FindViewById<Button>(Resource.Id.cme_survey_save).PerformClick();
        await WaitFor(() => first.IsFinishing);

        var again = await Open();
        answers = Answers(again);
        // The captions of the rows whose radio button is checked.
        var picked = Enumerable.Range(0, answers.Adapter.Count).Select(i => answers.Adapter.GetView(i, null, answers))
            .Where(x => x.FindViewById<CompoundButton>(Resource.Id.answerRadioBtn).Checked).Select(x => x.FindViewById<TextView>(Resource.Id.answerRow).Text);
        return $"{again.FindViewById<TextView>(Resource.Id.cme_survey_not_replied).Text}: {string.Join(",", picked)}";
    }

    [Fact]
    public async Task ActivityByDate_AsksForTheGroupsReports_AndShowsTheSummarysChart()
    {
        // The group's name, the reports it offers and the summary report's data; the summary is
        // the first report offered.
        _routes["GET /5/api/passanalytics/42"] = "{\"GroupName\":\"Residents 2026\"}";
        _routes["GET /5/api/passanalytics/42/activity_by_date/activities"] = "[\"AverageActivitySummary\",\"AverageActivityByUser\"]";
        _routes["GET /5/api/passanalytics/42/v2/activity_by_date"] = "{\"Description\":[{\"Name\":\"Learn\",\"Color\":\"#f00\",\"Type\":\"number\"}],\"DataFirstDecade\":[[\"1\",3,\"a\"]]}";
        // Hosted in this process, so the routes and requests are read directly.
        var fragment = new ActivityByDateStatisticsFragment();
        fragment.SetParametersReference(new ObjectLink("42", "Residents"));
        Host(fragment);

        // The summary report is the menu's default: its dimensions, then its chart's time groupings.
        await WaitFor(() => Texts(fragment.View).Contains("Week"));
        await WaitFor(() => _requests.Any(x => x.Contains("/v2/activity_by_date?")));

        var texts = Texts(fragment.View);
        Assert.Contains("Residents 2026", texts);
        Assert.Contains("Day", texts);
        // The button text ends with a space and is matched exactly as shown.
        Assert.Contains("< Previous Period ", texts);
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/passanalytics/42/v2/activity_by_date?reportType=AverageActivitySummary"));
        // The menu keeps the server's order of report types.
        Assert.Equal(new[] { "AverageActivitySummary", "AverageActivityByUser" }, fragment.ViewModel.Menu.DataSource.Items.Select(x => x.ReportType.ToString()));
    }

    [Fact]
    public async Task ActivityByResident_ShowsTheDefaultReportsPeriods_AndPickingAnotherShowsItsOwn()
    {
        // Each report's residents who entered nothing this month.
        static string Month(string notEntered) =>
            $"[{{\"Year\":{DateTime.Now.Year},\"Month\":{DateTime.Now.Month},\"Description\":[{{\"Name\":\"Resident\",\"Type\":\"string\"}},{{\"Name\":\"Points\",\"Type\":\"number\"}}]," +
            $"\"Data\":[[\"Bo Ek\",12]],\"NotEnteredUsers\":[{{\"Id\":\"3\",\"FirstName\":\"{notEntered}\",\"LastName\":\"Dahl\"}}]}}]";
        _routes["GET /5/api/passanalytics/42"] = "{\"GroupName\":\"Residents 2026\"}";
        _routes["GET /5/api/passanalytics/42/v2/activity_by_resident/activities"] = "[\"SelfMastery\",\"Knowledge\"]";
        // SelfMastery is answered from the points_system path, as the expected request shows.
        _routes["GET /5/api/passanalytics/42/activity_by_resident/points_system"] = Month("Cy");
        _routes["GET /5/api/passanalytics/42/activity_by_resident/knowledge"] = Month("Di");
        var fragment = new ActivityByResidentStatisticsFragment();
        fragment.SetParametersReference(new ObjectLink("42", "Residents"));
        Host(fragment);
        await WaitFor(() => Texts(fragment.View).Contains("Cy Dahl"));
        var first = Texts(fragment.View);

        // The report's drop-down, its Knowledge choice, then Done.
        Descendants(fragment.View).OfType<DropDownFieldView>().Single().PerformClick();
        // The picker opens as a dialog among the screen's child fragments.
        var dialog = fragment.ChildFragmentManager.Fragments.OfType<DialogFragment>().Single();
        Descendants(dialog.View).OfType<TextView>().Single(x => x.Text == "Knowledge Activity").PerformClick();
        Descendants(dialog.View).OfType<TextView>().First(x => x.Text == "Done").PerformClick();
        await WaitFor(() => Texts(fragment.View).Contains("Di Dahl"));

        // The month is shown as its upper-case short name in the invariant culture.
        Assert.Contains(DateTime.Now.ToString("MMM", System.Globalization.CultureInfo.InvariantCulture).ToUpper(), first);
        Assert.Contains("NOT TAKEN", first);
        var texts = Texts(fragment.View);
        Assert.Contains("Di Dahl", texts);
        Assert.DoesNotContain("Cy Dahl", texts);
        // The query parameters differ per report: 16 months for the first report, and the top-5
        // flag off for Knowledge.
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/passanalytics/42/activity_by_resident/points_system?numberOfMonths=16"));
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/passanalytics/42/activity_by_resident/knowledge?showOnlyTop5=false"));
    }

    [Fact]
    public async Task ReportPickers_NameEachReportTheyList()
    {
        // Each screen gets the group's name and its two report types.
        _routes["GET /5/api/passanalytics/42"] = "{\"GroupName\":\"Residents 2026\"}";
        _routes["GET /5/api/passanalytics/42/activity_by_date/activities"] = "[\"AverageActivitySummary\",\"AverageActivityByDay\"]";
        _routes["GET /5/api/passanalytics/42/v2/activity_by_resident/activities"] = "[\"SelfMastery\",\"Knowledge\"]";

        // Each screen's report drop-down opened: the names its dialog lists.
        async Task<List<string>> Picker(Fragment fragment, string shown)
        {
            ((IWithParametersByReference)fragment).SetParametersReference(new ObjectLink("42", "Residents"));
            // Hosted first; the drop-down is opened only once the default report's name shows.
            Host(fragment);
            await WaitFor(() => Texts(fragment.View).Contains(shown));
            Descendants(fragment.View).OfType<DropDownFieldView>().Single().PerformClick();
            var dialog = fragment.ChildFragmentManager.Fragments.OfType<DialogFragment>().Single();
            // The dialog's texts without its buttons and blanks.
            return Texts(dialog.View).Where(x => x is not ("Cancel" or "Done" or "" or null)).ToList();
        }

        Assert.Equal(new[] { "Average Activity Summary", "Average Activity By Day" }, await Picker(new ActivityByDateStatisticsFragment(), "Average Activity Summary"));
        // SelfMastery is listed under its type name, while Knowledge is listed under Knowledge
        // Activity.
        Assert.Equal(new[] { "SelfMastery", "Knowledge Activity" }, await Picker(new ActivityByResidentStatisticsFragment(), "SelfMastery"));
    }

    [Fact]
    public async Task DailyGoalsCharts_AskForTheLastWeek_AndThePreviousPeriodAsksForTheWeekBefore()
    {
        // Each chart's rows start with a header row naming the period column and the value column.
        _routes["GET /5/api/passanalytics/42/daily_goals/charts"] = "{\"Overall\":[[\"Day\",\"Met\"],[\"Dec 6\",3]],\"Learning\":[[\"Day\",\"Cards\"]],\"Reinforcement\":[[\"Day\",\"Questions\"]]}";
        var fragment = new DailyGoalsChartsFragment();
        fragment.SetParametersReference(new DailyGoalsChartsViewModel.Parameters { PassGroupId = 42, PassName = "Residents 2026" });
        Host(fragment);
        // The first load asks once.
        await WaitFor(() => _requests.Count(x => x.Contains("/daily_goals/charts")) == 1);

        // Going back one period asks again with an earlier window.
        Descendants(fragment.View).OfType<AppCompatButton>().Single(x => x.Text == "< Previous Period ").PerformClick();
        await WaitFor(() => _requests.Count(x => x.Contains("/daily_goals/charts")) == 2);

        var texts = Texts(fragment.View);
        Assert.Contains("Residents 2026", texts);
        Assert.Contains("Overall", texts);
        // The from and to values of each charts request, parsed as dates.
        var windows = _requests.Where(x => x.Contains("/daily_goals/charts")).Select(x => Query(x, "from", "to"))
            .Select(x => (DateTime.Parse(x.Item1), DateTime.Parse(x.Item2))).ToList();
        // The first window spans seven days.
        Assert.Equal(7, (windows[0].Item2 - windows[0].Item1).Days);
        // The app takes "now" again for the previous period, so the two meet within the day.
        Assert.Equal(windows[0].Item1.Date, windows[1].Item2.Date);
    }

    [Fact]
    public void DailyGoalsCharts_EachChartIsHandedItsDataOnceItsPageLoads()
    {
        _routes["GET /5/api/passanalytics/42/daily_goals/charts"] = "{\"Overall\":[[\"Day\",\"Met\"],[\"Dec 6\",3]],\"Learning\":[[\"Day\",\"Cards\"],[\"Dec 6\",20]],\"Reinforcement\":[[\"Day\",\"Questions\"],[\"Dec 6\",10]]}";

        // For each chart in page order: its value column and its first value.
        Assert.Equal("Met 3 | Cards 20 | Questions 10", RunInChild(nameof(ChartScripts)));
    }

    /// <summary>
    /// Daily Goals' charts as View charts opens them: what the scripts each chart's page ran hand
    /// the chart (its column and value).
    /// </summary>
    internal static async Task<string> ChartScripts()
    {
        await SignInToSite();
        // Opened as View charts opens it, with group 42.
        ObjectFactory.Instance.Get<INavigationService>().Push<DailyGoalsChartsViewModel>(new DailyGoalsChartsViewModel.Parameters { PassGroupId = 42, PassName = "Residents 2026" });
        // One WebView per chart page, each recording the scripts it runs.
        var pages = Descendants(Shown<DailyGoalsChartsFragment>().View).OfType<Android.Webkit.WebView>().ToList();
        // Waits until every page has run at least one script.
        await WaitFor(() => pages.All(x => x.EvaluatedScripts.Count > 0));

        return Handed(pages);
    }

    [Fact]
    public void DailyGoalsCharts_AFailedPage_KeepsItsRetryWhileItsReportLoads_AndOnceTappedIsHandedTheLatestData()
    {
        const string route = "GET /5/api/passanalytics/42/daily_goals/charts";
        _routes[route] = "{\"Overall\":[[\"Day\",\"Met\"],[\"Dec 6\",3]],\"Learning\":[[\"Day\",\"Cards\"],[\"Dec 6\",20]],\"Reinforcement\":[[\"Day\",\"Questions\"],[\"Dec 6\",10]]}";
        // Each chart's page is not answered the first time (the connection drops); the previous
        // period holds other rows.
        var respond = _host.Respond;
        // Counts the requests for the chart page; Interlocked keeps the count right when pages ask
        // at once.
        var dropped = 0;
        _host.Respond = (request, body) =>
        {
            // The first three requests for the chart page get status 0 with no body, one failure
            // for each chart's page.
            if (request.Url.AbsolutePath == "/charts/pass_analytics" && Interlocked.Increment(ref dropped) <= 3)
                return (0, null);
            // The report is answered from the current route first, and only then is the route
            // switched to the previous period's rows. The first report therefore gets the first
            // rows, and every later one gets the previous period's.
            var answer = respond(request, body);
            if (request.Url.AbsolutePath.EndsWith("/daily_goals/charts"))
                _routes[route] = "{\"Overall\":[[\"Day\",\"Met\"],[\"Nov 29\",2]],\"Learning\":[[\"Day\",\"Cards\"],[\"Nov 29\",12]],\"Reinforcement\":[[\"Day\",\"Questions\"],[\"Nov 29\",6]]}";
            return answer;
        };

        // Three Retry labels remain once the previous period has loaded. After retrying, each page
        // is handed the previous period's values.
        Assert.Equal("3 Retry / Met 2 | Cards 12 | Questions 6", RunInChild(nameof(ChartsRetried)));
    }

    /// <summary>
    /// Daily Goals' charts as View charts opens them, their pages failing: the Retry each chart
    /// offers once the previous period's report has loaded, then what the scripts its page ran once
    /// Retry was tapped hand the chart.
    /// </summary>
    internal static Task<string> ChartsRetried() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().Push<DailyGoalsChartsViewModel>(new DailyGoalsChartsViewModel.Parameters { PassGroupId = 42, PassName = "Residents 2026" });
        var charts = Shown<DailyGoalsChartsFragment>();
        // Holds the Overall chart's latest data as JSON, to tell which period's report has
        // arrived.
        var report = "";
        charts.ViewModel.Overall.Info.Subscribe(x => report = Newtonsoft.Json.JsonConvert.SerializeObject(x.Data));
        List<TextView> Retries() => Descendants(charts.View).OfType<TextView>().Where(x => x.Text == "Retry").ToList();
        // Waits both for the first report's rows and for all three pages to have failed.
        await WaitFor(() => report.Contains("Dec 6") && Retries().Count == 3);
        Descendants(charts.View).OfType<AppCompatButton>().Single(x => x.Text == "< Previous Period ").PerformClick();
        await WaitFor(() => report.Contains("Nov 29"));
        // Read after the previous period has loaded, so these are the Retry labels that stayed.
        var offered = Retries();

        // Each retry reloads its page, which then runs its chart's script with the latest report.
        offered.ForEach(x => x.PerformClick());
        var pages = Descendants(charts.View).OfType<Android.Webkit.WebView>().ToList();
        await WaitFor(() => pages.All(x => x.EvaluatedScripts.Count > 0));
        return $"{offered.Count} Retry / {Handed(pages)}";
    });

    /// <summary>
    /// What the scripts each chart's page ran hand the chart: its column and first value.
    /// </summary>
    private static string Handed(IEnumerable<Android.Webkit.WebView> pages) =>
        string.Join(" | ", pages.Select(x => System.Text.RegularExpressions.Regex.Match(string.Concat(x.EvaluatedScripts), @"""Day"",\s*""(\w+)""\s*\],\s*\[\s*""[^""]+"",\s*(\d+)"))
            .Select(x => $"{x.Groups[1]} {x.Groups[2]}"));

    /// <summary>
    /// The screen of the view model an action opens: the new activity's, or the one no screen
    /// shows yet.
    /// </summary>
    private static string Opened(Action action)
    {
        // The last activity before the action, to tell whether the action started a new one.
        var before = Instrumentation.Current.Activities.Last();
        try
        {
            action();
        }
        catch (NotSupportedException e) when (e.Message.StartsWith("No screen shows "))
        {
            // A view model with no screen ends the action with a NotSupportedException. The
            // message text after "No screen shows ", without its full stop, is the model's name.
            return e.Message["No screen shows ".Length..].TrimEnd('.');
        }

        var after = Instrumentation.Current.Activities.Last();
        // Null when no activity started. Otherwise the model type's text is cut at the first comma
        // and its last dotted part kept, so "A.B.GradeSkillViewModel, Asm" gives
        // GradeSkillViewModel.
        return after == before ? null : after.Intent.GetModelType()?.Split(',')[0].Split('.').Last();
    }

    /// <summary>
    /// The last fragment of type T across all the fragment activities started, or null if none.
    /// </summary>
    private static T Shown<T>() where T : Fragment =>
        Instrumentation.Current.Activities.OfType<FragmentActivity>()
            .SelectMany(x => x.SupportFragmentManager.Fragments)
            .OfType<T>()
            .LastOrDefault();
}
