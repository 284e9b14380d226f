/*
 * Drives a user profile screen. Initialize takes a link to the user and builds the child view
 * models for each section, and OnStart runs Load while no profile is present yet. Load fetches the
 * user once through the API, rebuilds the tab list from the profile's tab settings, picks the
 * first tab, sets the button flags and stores the profile. Storing the profile also hands it to
 * PersonInfo, so Initialize must run before any profile is set. All activity charts receive the
 * same user id, converted from the link's Id, and share this view model's Subscriptions.
 */
using System.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Messages;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.ProfileInfo.SocialMediaLinks;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using System;

namespace Nornetix.Core.Presentation.ProfileInfo;

public class ProfileInfoViewModel : ReactiveViewModel, IScreen, IHasInitializer<ObjectLink>, ITitleProvider, ITrackable
{
    private readonly INavigationService _navigation;
    private readonly IApiService api;
    private readonly IMainThread mainThread;
    private readonly ITenantProvider tenant;
    private UserInfo? _profile;
    private ProfileInfoModel.ProfileModel? _profileModel;

    public ProfileInfoViewModel(INavigationService navigation, IApiService api, IMainThread mainThread, ITenantProvider tenant)
    {
        Title = "Profile";
        
        _navigation = navigation;
        this.api = api;
        this.mainThread = mainThread;
        this.tenant = tenant;
        EditMessage = new RelayCommand<UserInfo>(ExecuteEditMessage);
        Follow = new RelayCommand<UserInfo>(ExecuteFollow);

        // The selector starts on the first tab. Until Init fills Items the array is empty, so
        // the selector holds the Undefined tab until the load picks the first one.
        Tabs = new SelectFieldViewModel<Localizable<Tab>>(dataSource => dataSource.Items.FirstOrDefault() ?? dataSource.Undefined)
        {
            DataSource = new TabsDataSource().As(out var tabs)
        };
        
        // The IsLoaded check turns any later run into a no-op once a profile has arrived; the
        // cancellation token is passed on to the user request.
        Load = new AsyncOperation(async (CancellationToken) =>
        {
            if (IsLoaded) return;
            
            var profile = await api.Users.Get(LinkToUser.Id, CancellationToken);

            // Init must come before ResetToDefault, because the reset picks the first item of the
            // freshly built array, and that item is always Info since it is the only unconditional
            // entry.
            tabs.Init(profile);
            Tabs.ResetToDefault();
            
            // A null links list counts as none and hides the button. A missing UserProfileInfo
            // counts as none too, like the website check below.
            IsFollowButtonVisible = (profile.UserProfileInfo?.SocialMediaLinks).SelfOrEmpty().Any();
            // Neither visibility flag raises a change event of its own; both are set before
            // Profile and IsLoaded, whose notifications follow.
            IsWebsiteButtonVisible = !string.IsNullOrEmpty(profile.UserProfileInfo?.Website);
            Profile = profile;
            IsLoaded = true;
            // IsLoaded has a plain private setter, so its change event is raised here by hand.
            OnPropertyChanged(nameof(IsLoaded));
        });
    }

    public enum Tab
    {
        Info,
        Publications,
        Comments,
        Learn,
        Share,
        Care,
        Edit
    }

    /// <summary>
    /// Supplies the tab choices to Tabs; IsBusy reports true until Init has built the list and
    /// false afterwards.
    /// </summary>
    public class TabsDataSource : IDataSource<Localizable<Tab>>
    {
        public Localizable<Tab>[] Items { get; private set; } = [];

        private readonly BehaviorSubject<bool> isBusy = new(value: true);

        public Localizable<Tab> Undefined => Localizable<Tab>.Undefined;

        public IObservable<bool> IsBusy => isBusy;

        public void Init(UserInfo info)
        {
            var accessibility = info.UserProfileInfo?.ProfileTabsAccessibilitySettings;

            // Info is always kept, and every other tab only when its accessibility flag is exactly
            // true, in the order listed; with no settings at all the list is just [Info]. For
            // example, with only the comments and care flags set, Items becomes [Info, Comments,
            // Care]. The Share tab is gated by the teaching flag.
            Items = new ConditionalEnumerable<Localizable<Tab>>(
                [
                    ConditionalEnumerableExtensions.Always(new Localizable<Tab>(Tab.Info, "Info")),
                    new Localizable<Tab>(Tab.Publications, "Publications")
                        .If(() => accessibility?.ShouldShowPublicationsTab == true),
                    new Localizable<Tab>(Tab.Comments, "Comments")
                        .If(() => accessibility?.ShouldShowCommentsTab == true),
                    new Localizable<Tab>(Tab.Learn, "Learn Activity")
                        .If(() => accessibility?.ShouldShowLearningTab == true),
                    new Localizable<Tab>(Tab.Share, "Share Activity")
                        .If(() => accessibility?.ShouldShowTeachingTab == true),
                    new Localizable<Tab>(Tab.Care, "Care Activity")
                        .If(() => accessibility?.ShouldShowCareTab == true),
                    new Localizable<Tab>(Tab.Edit, "Editorial Activity")
                        .If(() => accessibility?.ShouldShowEditorialTab == true)
                ]).ToArray();
            
            // The subject starts at true, so subscribers see busy until this call.
            isBusy.OnNext(false);
        }

        public void Dispose()
        {
        }
    }

    public IAsyncOperation Load { get; }

    public ObjectLink LinkToUser { get; private set; }

    public SelectFieldViewModel<Localizable<Tab>> Tabs { get; }

    public PersonInfoViewModel PersonInfo { get; private set; }

    public UserPublicCommentsViewModel CommentsCollection { get; private set; }

    public UserPublicationsViewModel Publications { get; private set; }

    public ActivityChartViewModel Learn { get; private set; }

    public ActivityChartViewModel Share { get; private set; }

    public ActivityChartViewModel Care { get; private set; }

    public EditorialActivityChartViewModel Edit { get; private set; }
    
    public bool IsLoaded { get; private set; }

    /// <summary>
    /// The sections of the loaded profile as a list, built once when first asked for; publications
    /// are listed on their own tab, so none are given here.
    /// </summary>
    public ProfileInfoModel.ProfileModel? ProfileModel => _profileModel ??= Profile == null
        ? null
        : new ProfileInfoModel.ProfileModel(Profile, new List<Core.BusinessLogic.Evidence.EvidenceItem>());

    public string Title { get; }

    public ICommand EditMessage { get; }

    public ICommand Follow { get; }

    public bool IsFollowButtonVisible { get; private set; }

    public bool IsWebsiteButtonVisible { get; private set; }

    /// <summary>
    /// Looks only at the tabs built by the last Init; before a load finishes Items is empty, so
    /// every tab, Info included, reports false.
    /// </summary>
    public bool HasTab(Tab tab) => Tabs.DataSource.Items.Any(x => x.Value == tab);

    private void ExecuteEditMessage(UserInfo userInfo)
    {
        _navigation.Push<MessageEditorViewModel>(new MessageEditorViewModel.Params
        {
            ToUserInfo = userInfo,
        });
    }

    /// <summary>
    /// Opens the social media list for the given user; Load sets IsFollowButtonVisible to true only
    /// when that user has at least one link.
    /// </summary>
    private void ExecuteFollow(UserInfo userInfo)
    {
        _navigation.Present<FollowSocialMediasScreenViewModel>(userInfo);
    }

    public UserInfo? Profile
    {
        get => _profile;
        set
        {
            // PersonInfo.Data is written before the equality check, so it gets the value even when
            // Profile itself does not change; PersonInfo exists only after Initialize has run.
            PersonInfo.Data = value;

            this.SetAndRaiseIfChanged(ref _profile, value);
        }
    }

    public Screen GetScreenInfo() => new Screen
    {
        Name = Nornetix.Core.Infrastructure.Resources.Analytics.ProfileInfo
    };

    protected override void OnStart()
    {
        // A profile that is already present skips the reload, and ExecuteIfNotRunning keeps
        // overlapping starts from running Load twice at once.
        if (Profile == null)
        {
            Load.ExecuteIfNotRunning();
        }
    }

    /// <summary>
    /// A parameter that is not an ObjectLink fails the cast with an exception.
    /// </summary>
    public void Initialize(object parameters) => Initialize((ObjectLink) parameters);
    
    public void Initialize(ObjectLink parameters)
    {
        LinkToUser = parameters;

        PersonInfo = ViewModelFactory.Instance.Create<PersonInfoViewModel>();
        CommentsCollection = ViewModelFactory.Instance.UserPublicComments(LinkToUser);
        Publications = ViewModelFactory.Instance.Create<UserPublicationsViewModel>(LinkToUser);
        // The Learn, Share and Care charts map to the Learning, Teaching and PatientCare activity
        // types and each gets the statistics API, main thread and tenant; the editorial chart
        // below takes only the id and Subscriptions.
        Learn = new ActivityChartViewModel(new IntFromString(LinkToUser.Id, 0).Int, ActivityType.Learning, Subscriptions, api.ActivityStatistics, mainThread, tenant);
        Share = new ActivityChartViewModel(new IntFromString(LinkToUser.Id, 0).Int, ActivityType.Teaching, Subscriptions, api.ActivityStatistics, mainThread, tenant);
        Care = new ActivityChartViewModel(new IntFromString(LinkToUser.Id, 0).Int, ActivityType.PatientCare, Subscriptions, api.ActivityStatistics, mainThread, tenant);
        Edit = new EditorialActivityChartViewModel(new IntFromString(LinkToUser.Id, 0).Int, Subscriptions);
    }

    public void OpenUrl(string url)
    {
        _navigation.ShowUrl(url);
    }
}
