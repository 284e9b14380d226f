/*
 * Builds the signed-in user's profile page in code inside a scroll view. It rebuilds the page from
 * scratch whenever the profile arrives, an editor raises a change flag, or the screen starts
 * again. Show clears the sections, disposes the previous build's subscriptions held in shown, and
 * adds headers, text rows and buttons whose clicks run the view model's commands. The publications
 * and comments lists are created once, on the first build with a profile, and the same list views
 * are added again on every build. Subscriptions made in OnCreateView live in Subscriptions; those
 * tied to one build live in shown.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Features.Search.KeywordSearch;
using Nornetix.UI.Droid.Fragments.Person;
using Nornetix.Core.Data.Users;
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.Infrastructure.Localization;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.ProfileUpdate;

/// <summary>
/// Update Profile: the signed-in user's profile in sections (MainInfoSectionViewHolder headers),
/// each with the button of its editor; education and social media rows open the editor of their
/// kind, a hospital's Remove removes it; the website, the meetings (each opens its event), the
/// publications and comments with the privacy of each. The sections are made again when the profile loads or an
/// editor tells of a change.
/// </summary>
[NavigatableFragment(typeof(EditProfileViewModel))]
[KeepModelAlive]
public class EditProfileFragment : BaseViewModelFragment2<EditProfileViewModel>, INavigationItemHost
{
    private LinearLayout sections;
    private RecyclerView publications;
    private RecyclerView comments;
    private PersonCommentsAdapter commentsAdapter;
    /// <summary>
    /// Holds the subscriptions of the views made by the latest Show. Each Show disposes them and
    /// starts a new set.
    /// </summary>
    private CompositeDisposable shown = new();

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var scroll = new ScrollView(Context);
        sections = new LinearLayout(Context) { Orientation = Orientation.Vertical };
        scroll.AddView(sections, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

        // Every new Profile value rebuilds the sections.
        ViewModel.ObserveProperty(x => x.Profile, true)
            .Subscribe(_ => Show())
            .InScopeOf(Subscriptions);
        // An editor's change raises its flag; the screen shows the change and lowers the flag, so
        // the next change raises it again.
        Observable.FromEventPattern<System.ComponentModel.PropertyChangedEventHandler, System.ComponentModel.PropertyChangedEventArgs>(
                h => ViewModel.PropertyChanged += h, h => ViewModel.PropertyChanged -= h)
            .Where(x => x.EventArgs.PropertyName.EndsWith("HasBeenUpdated") || x.EventArgs.PropertyName.StartsWith("HospitalHasBeen"))
            .Where(x => (bool)typeof(EditProfileViewModel).GetProperty(x.EventArgs.PropertyName).GetValue(ViewModel))
            .Subscribe(x =>
            {
                typeof(EditProfileViewModel).GetProperty(x.EventArgs.PropertyName).SetValue(ViewModel, false);
                Show();
            })
            .InScopeOf(Subscriptions);

        Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                         .WhenSourceChanges(() => scroll.ShowStateOf(ViewModel.Load)));

        return scroll;
    }

    /// <summary>
    /// An editor changes the profile it was handed, this screen's own, while this screen is
    /// stopped beneath it; the sections show the profile as it is again.
    /// </summary>
    public override void OnStart()
    {
        base.OnStart();
        if (sections != null)
            Show();
    }

    public override void OnDestroyView()
    {
        // The comments adapter exists only after the first build with a profile, hence the null
        // check.
        commentsAdapter?.Destroy();
        // Ends the subscriptions of the last build's privacy selectors.
        shown.Dispose();
        base.OnDestroyView();
    }

    /// <summary>
    /// The info, publications and comments models take the loaded profile once (each hand-over
    /// starts their privacy anew), and their lists are made once.
    /// </summary>
    private void CreateLists()
    {
        // The three hand-overs run before the lists are made, so each adapter starts on a model
        // that has already been given the profile.
        ViewModel.SetPersonInfo.Execute(null);
        ViewModel.SetPublicationsInfo.Execute(null);
        ViewModel.SetCommentsInfo.Execute(null);

        publications = List(new KeywordSearchDataAdapter(Context, ViewModel.PublicationsV2.SearchPanel) { IsLoaderAlwaysCollapsed = true });
        ViewModel.PublicationsV2.SearchPanel.Collection.TriggerLoadingIfNeeded();
        // The adapter receives the fragment's Subscriptions, and its Destroy runs in
        // OnDestroyView. A tap on a comment runs ShowComment.
        comments = List(commentsAdapter = new PersonCommentsAdapter(ViewModel.Comments.AsInfiniteCollection(), Subscriptions)
        {
            OnCommentClick = ViewModel.Comments.ShowComment.Execute
        });
        ViewModel.Comments.TriggerLoadingIfNeeded();
    }

    private RecyclerView List(RecyclerView.Adapter adapter)
    {
        var list = new RecyclerView(Context);
        list.SetLayoutManager(new LinearLayoutManager(Context));
        list.SetAdapter(adapter);
        return list;
    }

    private void Show()
    {
        var profile = ViewModel.Profile;
        // Removing all views also detaches the reused publications and comments lists. They must
        // have no parent before they are added again below.
        sections.RemoveAllViews();
        shown.Dispose();
        // A fresh set is created for this build's selectors, since the disposed one is not reused.
        shown = new CompositeDisposable();
        if (profile == null)
            return;
        // publications is null only before the first build with a profile, so CreateLists runs
        // once.
        if (publications == null)
            CreateLists();
        // A missing info block becomes an empty one, so the sections below still build, with their
        // empty rows skipped.
        var info = profile.UserProfileInfo ?? new ProfileUserInfo();

        var photo = new ImageView(Context);
        // A newly chosen photo's URL takes precedence over the stored picture when it is not
        // empty.
        photo.SetImageBitmapFromUrlOrDefault(string.IsNullOrEmpty(ViewModel.UpdatedProfilePhotoUrl) ? profile.ProfilePicture : ViewModel.UpdatedProfilePhotoUrl);
        sections.AddView(photo, new LinearLayout.LayoutParams(96.Dp().Px, 96.Dp().Px));
        Action(Localizer.Localize("EditImage"), () => ViewModel.EditProfilePhoto.Execute(ImageType.ProfilePhoto));

        Section(Localizer.Localize("Profile"));
        Row(profile.GetNameWithTitle());
        Row(profile.Position);
        Row(profile.Specialty);
        Row(profile.AccountEmail);
        // Empty parts are left out of the join. For example, City "Paris" with an empty Country
        // gives "Paris", not "Paris, ".
        Row(string.Join(", ", new[] { profile.City, profile.Country }.Where(x => !string.IsNullOrEmpty(x))));
        if (!string.IsNullOrEmpty(info.Website))
            Action(info.Website, () => ViewModel.OpenUrl.Execute(info.Website));
        Action(Localizer.Localize("EditIntro"), () => ViewModel.EditBasicData.Execute(null));

        Section(Localizer.Localize("Biography"));
        Row(info.Biography);
        Action(Localizer.Localize("EditBiography"), () => ViewModel.EditBiography.Execute(null));

        Section(Localizer.Localize("ClinicalSpecialties"));
        // No expertise gives an empty string, which Row skips.
        Row(string.Join(", ", info.Expertise ?? Array.Empty<string>()));
        Action(Localizer.Localize("EditClinicalExpertise"), () => ViewModel.EditTags.Execute(null));

        Section(Localizer.Localize("PrimaryPractice"));
        Row(info.PracticeName);
        Row(info.OfficePhone);
        Row(info.PracticeEmail);
        Row(string.Join(", ", new[] { info.Address, info.OfficeCity, info.OfficeState, info.OfficeCountry }.Where(x => !string.IsNullOrEmpty(x))));
        Action(Localizer.Localize("EditPrimaryPractice"), () => ViewModel.EditPrimaryPractice.Execute(null));

        Section(Localizer.Localize("EducationAndTraining"));
        // There is one button per EducationType value, whether or not an entry exists. A type with
        // no entry shows its title followed by an empty school.
        foreach (var type in Enum.GetValues<EducationType>())
        {
            var school = info.EducationInfo?.FirstOrDefault(x => x.EducationType == type)?.School;
            Action($"{EducationTitle(type)}: {school}", () => ViewModel.EditEducation.Execute(type));
        }

        Section(Localizer.Localize("HospitalAffiliations"));
        foreach (var hospital in info.Affiliations ?? Enumerable.Empty<AffiliationInfo>())
        {
            var row = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            // A weight of 1 with zero width gives the name all the width the button leaves.
            row.AddView(new TextView(Context) { Text = hospital.HospitalName }, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1));
            var remove = new Button(Context) { Text = $"{Localizer.Localize("Delete")} {hospital.HospitalName}" };
            // Each loop pass captures its own hospital, so every button sends its own row's id.
            remove.Click += (sender, args) => ViewModel.RemoveHospitalAffilation.Execute(hospital.HospitalId);
            row.AddView(remove);
            sections.AddView(row);
        }
        Action(Localizer.Localize("AddHospital"), () => ViewModel.EditHospitalAffilation.Execute(null));

        Section(Localizer.Localize("SocialMedia"));
        foreach (var type in Enum.GetValues<SocialMediaType>())
        {
            // Links are matched by the enum's numeric value against SocialMediaTypeId, and the
            // label is the enum's name.
            var link = info.SocialMediaLinks?.FirstOrDefault(x => x.SocialMediaTypeId == (int)type)?.Link;
            Action($"{type}: {link}", () => ViewModel.EditSocialMedia.Execute(type));
        }

        Section(GetString(Resource.String.profile_meetings));
        // Meetings come from the data handed over by SetPersonInfo, not from Profile, and each
        // opens through PersonInfo's ShowMeeting.
        foreach (var meeting in ViewModel.PersonInfo.Data?.UserProfileInfo?.Meetings ?? Enumerable.Empty<MeetingInfo>())
            Action(meeting.Name, () => ViewModel.PersonInfo.ShowMeeting.Execute(meeting));

        Section(GetString(Resource.String.profile_publications));
        Privacy(ViewModel.PublicationsV2.PrivacyLevel, GetString(Resource.String.profile_publications));
        // The same list view made in CreateLists is placed again under its header.
        sections.AddView(publications);

        Section(Localizer.Localize("Comments"));
        Privacy(ViewModel.Comments.PrivacyLevel, Localizer.Localize("Comments"));
        sections.AddView(comments);
    }

    /// <summary>
    /// Who sees a tab's items; a choice is sent once picked. Each choice is told apart from the
    /// other tab's by its description (the tab's name before it).
    /// </summary>
    private void Privacy<T>(SelectFieldViewModel<T> level, string tab)
    {
        Row(Localizer.Localize("Privacy Level"));
        // The selector is bound to the level, and its subscriptions go into shown, so they end at
        // the next rebuild.
        var choices = new HorizontalSelectionView(Context, 16.Dp())
            .ApplyStyle(ActivityChartStyle.Default.Periods)
            .BehaviorFor(level)
            .Apply(shown);
        // Walks the selector's view tree depth-first and gives every TextView a description
        // prefixed by the tab. For example, with tab "Comments" and a choice reading "Public", the
        // description becomes "Comments Public".
        void Describe(View view)
        {
            if (view is TextView text)
                text.ContentDescription = $"{tab} {text.Text}";
            else if (view is ViewGroup group)
                for (var i = 0; i < group.ChildCount; i++)
                    Describe(group.GetChildAt(i));
        }
        Describe(choices);
        sections.AddView(choices);
    }

    private static string EducationTitle(EducationType type) => type switch
    {
        EducationType.MedicalProffessionalSchool => Localizer.Localize("MedicalProfessionalSchool"),
        _ => Localizer.Localize(type.ToString()),
    };

    private void Section(string title)
    {
        // Every section header is shown expanded, with its icon set.
        var header = MainInfoSectionViewHolder.Create(sections);
        header.Title.Text = title;
        header.SetIcon();
        header.SetExpanded(true);
        sections.AddView(header.ItemView);
    }

    private void Row(string text)
    {
        // Empty or null values add no row, so missing fields leave no blank lines.
        if (!string.IsNullOrEmpty(text))
            sections.AddView(new TextView(Context) { Text = text });
    }

    private void Action(string text, System.Action action)
    {
        var button = new Button(Context) { Text = text };
        // Each button captures the action it was given, so it runs its own command with the
        // argument fixed when the page was built.
        button.Click += (sender, args) => action();
        sections.AddView(button);
    }
}
