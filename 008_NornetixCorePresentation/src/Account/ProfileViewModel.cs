/*
 * Backs the account profile screen with the current user, a TCL value, a product tier banner and
 * the visible menu entries, all read from the business-logic session. OnStart fills them once and
 * then subscribes to the session's user, site and membership events, each of which rebuilds
 * everything through UpdateFromSession; OnStop removes those handlers. The menu comes from a fixed
 * list of entries, each paired with a predicate over the session, and only entries whose predicate
 * passes are copied into the collection the view binds to. Menu commands navigate elsewhere, and
 * Refresh reloads user and membership through an AsyncOperation. Separately, keyed subscriptions
 * forward internet connection changes on the UI scheduler until they are removed or the view model
 * is destroyed.
 */
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Network;
using Nornetix.Core.Presentation.Common.OfflineContent;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.Core.Presentation.Topics;
using System;
using System.Collections.Generic;
using System.Linq;
using BE = Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Nornetix.Core.Infrastructure.Localization;
using System.Threading.Tasks;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Infrastructure.Analytics;
using Microsoft.Maui.Networking;
using Nornetix.Core.BusinessLogic.OfflineContent.Enums;
using System.Reactive.Linq;

namespace Nornetix.Core.Presentation.Account;

public class ProfileViewModel : ViewModel, ITrackable
{
  #region State

  private readonly Nornetix.Core.Presentation.Common.Network.IInternetConnectionMonitor internetConnectionMonitor;
  private readonly IOfflineTopicsManager offlineTopicsManager;
  private readonly INavigationService _navigation;
  private readonly AsyncOperation _refresh;
  /// <summary>
  /// Mutable backing store of MenuItems. Only UpdateMenu writes to it, and the view sees it through
  /// the read-only wrapper made in the constructor.
  /// </summary>
  private readonly ObservableCollectionEx<ProfileMenuItem> _menu = new ObservableCollectionEx<ProfileMenuItem>();
  /// <summary>
  /// Pairs each menu entry with a visibility predicate that receives the session and the entry
  /// itself. The entries are built once, so the same ProfileMenuItem objects are reused on every
  /// rebuild, and the array order is the display order.
  /// </summary>
  private readonly Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>[] _items;
  /// <summary>
  /// Connection-monitor subscriptions keyed by caller id. An id holds at most one subscription, and
  /// all of them are disposed in OnDestroy.
  /// </summary>
  private Dictionary<string, IDisposable> subscriptions = new Dictionary<string, IDisposable>();

  #endregion State

  #region Constructors

  public ProfileViewModel(INavigationService navigation, IOfflineTopicsManager offlineTopicsManager, IInternetConnectionMonitor internetConnectionMonitor)
  {
    this.internetConnectionMonitor = internetConnectionMonitor;
    this.offlineTopicsManager = offlineTopicsManager;
    _navigation = navigation;
    // Wraps ExecuteRefresh so that Refresh can start it through ExecuteIfNotRunning.
    _refresh = new AsyncOperation(ct => ExecuteRefresh());
    MenuItems = new ReadOnlyObservableCollection<ProfileMenuItem>(_menu);
    // Starts as a hidden placeholder with black colors until UpdateProductItem fills it from the
    // session. The same object is changed in place on every update and is never replaced.
    _productTier = new ProfileProductTier
    {
      Visible = false,
      Icon = "",
      StatusText = "",
      SubStatusText = "",
      StatusExtraText = "",
      BackgroundColor = "000000",
      BackgroundExtraColor = "000000",
      Command = new RelayCommand(ShowProduct, false),
    };

    // UpdateMenu checks these predicates against the session on every rebuild. Entries with a
    // constant true predicate always show; the rest depend on membership properties, permissions,
    // site properties or app configuration. The session-based predicates treat a null membership
    // or site as hidden.
    _items = new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>[]
    {
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = "Update Profile",
          Command = new RelayCommand(ShowEditProfile, false),
        },
        (session, item) => true
      ),
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = "Symera",
          Command = new RelayCommand(ShowUserDashboard, false),
        },
        (session, item) => session.Membership?.Properties?.SmartLearning is { Allowed: true, Enabled: true }
      ),
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = "Study Plan",
          Command = new RelayCommand(ShowPrimaryStudyPlan, false),
        },
        (session, item) => session.Membership?.Properties?.PrimaryStudyPlan != null
      ),
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = "Messages",
          Command = new RelayCommand(ShowMessages, false)
        },
        (session, item) => true
      ),
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = Localizer.Localize("CustomizeCollaborationBoard"),
          Command = new RelayCommand(ShowCollaborationBoardSettings, false),
          Icon = "ColoredWheel",
        },
        (session, item) => true
      ),
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = Localizer.Localize("Cme"),
          Command = new RelayCommand(ShowMyCME, false),
        },
        (session, item) => session.Site?.Properties.SupportsCME ?? false
      ),
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = Localizer.Localize("LearningGoals"),
          Command = new RelayCommand(ShowLearningGolas, false),
        },
        (session, item) => session.Membership?.HasPermission(BE.UserPermission.PassPeakPanel) ?? false
  ),
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = Localizer.Localize("TaggedContent"),
          Command = new RelayCommand(ShowTaggedContent, false),
        },
        (session, item) => BE.App.Configuration.SupportsTaggedContent
      ),
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = "Notifications",
          Command = new RelayCommand(ShowNotifications, false),
        },
        (session, item) => true
      ),
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = "Notes & Highlights",
          Command = new RelayCommand(ShowNotesAndHighlights, false),
        },
        (session, item) => session.Membership?.HasPermission(BE.UserPermission.NoteSystem) ?? false
      ),
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = "Manage Offline Content",
          Command = new RelayCommand(ShowOfllineContentManager, false)
        },
        (session, item) => session.Site?.SiteId?.Equals("2") == true
      ),
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = "Privacy Policy",
          Command = new RelayCommand(ShowPrivacyPolicy, false),
        },
        (session, item) => true
      ),
      new Tuple<ProfileMenuItem, Func<BE.Session, ProfileMenuItem, bool>>(
        new ProfileMenuItem
        {
          Title = "Terms of Use",
          Command = new RelayCommand(ShowTermsOfUse, false),
        },
        (session, item) => true
      )
    };
  }
  #endregion Constructors

  #region Eventhandlers

  /// <summary>
  /// Fills state before subscribing, so the screen shows current data at once. All three events
  /// share Session_Changed, and each one triggers a full rebuild.
  /// </summary>
  protected override void OnStart()
  {
    UpdateFromSession();
    BE.App.Session.UserUpdated += Session_Changed;
    BE.App.Session.SiteChanged += Session_Changed;
    BE.App.Session.MembershipChanged += Session_Changed;
  }

  /// <summary>
  /// Detaches the same three handlers attached in OnStart; without this step, the session would
  /// keep calling Session_Changed after the screen stops.
  /// </summary>
  protected override void OnStop()
  {
    BE.App.Session.UserUpdated -= Session_Changed;
    BE.App.Session.SiteChanged -= Session_Changed;
    BE.App.Session.MembershipChanged -= Session_Changed;
  }
  #endregion Eventhandlers

  #region Properties

  private Nornetix.Core.BusinessLogic.Account.User _user;
  public Nornetix.Core.BusinessLogic.Account.User User
  {
    get { return _user; }
    set { SetAndRaiseIfChanged(ref _user, value); }
  }

  /// <summary>
  /// Read from the membership pass. It is null when the membership, its properties or its pass are
  /// missing.
  /// </summary>
  private double? _tcl;
  public double? TCL
  {
    get { return _tcl; }
    set { SetAndRaiseIfChanged(ref _tcl, value); }
  }

  /// <summary>
  /// Never reassigned after the constructor, which is why the property has no setter. Changes are
  /// announced by an explicit OnPropertyChanged in UpdateFromSession.
  /// </summary>
  private ProfileProductTier _productTier;

  public ProfileProductTier ProductTier => _productTier;
  public ReadOnlyObservableCollection<ProfileMenuItem> MenuItems { get; }
  #endregion Properties

  #region Methods

  /// <summary>
  /// Starts ExecuteRefresh through the AsyncOperation and returns without waiting for the reload to
  /// finish.
  /// </summary>
  public void Refresh()
  {
    _refresh.ExecuteIfNotRunning();
  }

  /// <summary>
  /// Stops offline topic handling first, then awaits the session logout.
  /// </summary>
  public async Task Logout()
  {
    offlineTopicsManager.Stop();
    await BE.App.Session.Logout();
  }

  /// <summary>
  /// Each known status rewrites the banner's visibility, text fields and both colors (Active
  /// changes the colors only for a listed tier). An unknown status or a missing ProductStatus only
  /// hides the banner and leaves the earlier text and colors in place.
  /// </summary>
  private static void UpdateProductItem(BE.Session session, ProfileProductTier productItem)
  {
    var info = session.Membership?.Properties?.ProductStatus;
    if (info != null)
    {
      switch (info.StatusType)
      {
        case VcStatusTypeEnum.NeverPurchased:
          // Admins see a neutral label and everyone else sees an upgrade prompt. The banner stays
          // hidden when the platform is "ios".
          productItem.StatusText = info.IsForAdmin ? "Never purchased PEAK" : "Upgrade to PEAK";
          productItem.Icon = "";
          productItem.SubStatusText = "";
          productItem.StatusExtraText = "";
          productItem.BackgroundColor = "3F9C53";
          productItem.BackgroundExtraColor = "3F9C53";
          productItem.Visible = BE.App.Info.Platform != "ios";
          break;
        case VcStatusTypeEnum.Active:
          productItem.StatusText = $"ACTIVE {info.Tier.ToString().ToUpper()} MEMBER";
          productItem.Icon = "";
          productItem.SubStatusText = info.ProductName;
          if (info.EndDate is { } date)
          {
            // Days is truncated toward zero and then shown plus one. An end date 2.5 days away
            // gives Days 2 and shows 3; an end date that passed less than a day ago gives Days 0
            // and shows 1. The calculation uses local time.
            var daysLeft = date.Subtract(DateTime.Now).Days;
            productItem.StatusExtraText = $"{daysLeft + 1}";
          }
          else
          {
            productItem.StatusExtraText = "";
          }
          // A tier not listed here keeps the colors from the previous update, or the black
          // constructor defaults.
          switch (info.Tier)
          {
            case PremiumMembershipTypeEnum.Peak:
              productItem.BackgroundColor = "009999";
              productItem.BackgroundExtraColor = "007370";
              break;
            case PremiumMembershipTypeEnum.Prime:
              productItem.BackgroundColor = "EC51DF";
              productItem.BackgroundExtraColor = "C12BB5";
              break;
            case PremiumMembershipTypeEnum.Pro:
              productItem.BackgroundColor = "0E8EBF";
              productItem.BackgroundExtraColor = "0A7199";
              break;
          }
          productItem.Visible = true;
          break;
        case VcStatusTypeEnum.Expired:
          productItem.StatusText = $"EXPIRED {info.Tier.ToString().ToUpper()} MEMBER";
          productItem.Icon = "";
          productItem.SubStatusText = "";
          // RENEW appears only when IsForAdmin is false and IsSmall is true; otherwise the extra
          // text is cleared.
          productItem.StatusExtraText = info.IsForAdmin == false && info.IsSmall ? "RENEW" : "";
          productItem.BackgroundColor = "A70DB0";
          productItem.BackgroundExtraColor = "A70DB0";
          productItem.Visible = true;
          break;
        default:
          productItem.Visible = false;
          break;
      }
    }
    else
    {
      productItem.Visible = false;
    }
  }

  /// <summary>
  /// Reloads the user first and the membership second, one after the other. If the user refresh
  /// throws, the membership is not refreshed.
  /// </summary>
  private async Task ExecuteRefresh()
  {
    await BE.App.Session.RefreshUser();
    await BE.App.Session.RefreshMembership();
  }

  private void ShowEditProfile()
  {
    _navigation.Push<EditProfileViewModel>();
  }

  private void ShowUserDashboard()
  {
    _navigation.Set<UserDashboardViewModel>();
  }
  private void ShowPrimaryStudyPlan()
  {
    // Returns without navigating when there is no primary plan, which is the same case in which
    // the menu predicate hides this entry. Convert.ToInt32 turns a missing group id into 0.
    if (BE.App.Session.Membership?.Properties.PrimaryStudyPlan is not { } plan)
    {
      return;
    }
    _navigation.Push<StudyPlanViewModel>(StudyPlanViewModel.Parameters(plan.Plan, DisplayMode.Calendar, Convert.ToInt32(plan.Group?.Id), true));
  }
 
  private void ShowCollaborationBoardSettings()
  {
    _navigation.ShowSpecialitySettings();
  }

  private void ShowMyCME()
  {
    _navigation.ShowCMEMenu();
  }

  private void ShowLearningGolas()
  {
    _navigation.Push<LearningGoalsViewModel>();
  }

  private void ShowTaggedContent()
  {
    _navigation.ShowTaggedContent();
  }

  private void ShowNotifications()
  {
    _navigation.ShowNotifications();
  }

  private void ShowMessages()
  {
    _navigation.ShowMessagesSubmenu();
  }

  /// <summary>
  /// Always opens the QBank offline content type.
  /// </summary>
  private void ShowOfllineContentManager()
  {
    _navigation.ShowOfllineContentManager(OfflineContentType.QBank);
  }

  private void ShowNotesAndHighlights()
  {
    _navigation.ShowNotesAndHighlights();
  }

  private void ShowPrivacyPolicy()
  {
    _navigation.ShowUrl(BE.AppConfig.PrivacyPolicyUrl);
  }

  private void ShowTermsOfUse()
  {
    _navigation.ShowUrl(BE.AppConfig.TermsOfUseUrl);
  }

  /// <summary>
  /// Command behind the tier banner; it opens the link read from the current site's properties.
  /// </summary>
  private void ShowProduct()
  {
    _navigation.ShowUrl(BE.App.Session.Site.Properties.VirtualCurriculumProductLink);
  }

  /// <summary>
  /// Shared handler for user, site and membership changes. It ignores sender and arguments and
  /// rebuilds everything from the session.
  /// </summary>
  void Session_Changed(object sender, EventArgs e)
  {
    UpdateFromSession();
  }

  /// <summary>
  /// Runs in this order: bound properties first, then the banner is changed in place and announced
  /// by hand because its reference never changes, then the menu is rebuilt.
  /// </summary>
  private void UpdateFromSession()
  {
    var session = BE.App.Session;
    User = session.User;
    TCL = session.Membership?.Properties?.Pass?.TCL;
    UpdateProductItem(session, ProductTier);
    OnPropertyChanged(nameof(ProductTier));
    UpdateMenu();
  }

  private void UpdateMenu()
  {
    // Where is lazy, so the predicates run against the current session only when Set enumerates
    // the sequence. Passing entries keep their array order.
    var visibleItems = _items.Where(x => x.Item2(BE.App.Session, x.Item1)).Select(x => x.Item1);
    _menu.Set(visibleItems);
  }

  /// <summary>
  /// Identifies this screen for analytics as part of the ITrackable contract.
  /// </summary>
  public Screen GetScreenInfo()
  {
    return new Screen
    {
      Name = Nornetix.Core.Infrastructure.Resources.Analytics.ProfileScreen
    };
  }

  /// <summary>
  /// Registers a callback for connection changes under id. A later call with an id already present
  /// is ignored and keeps the first callback. Changes are observed on the UI scheduler, so the
  /// callback can update bound state.
  /// </summary>
  public void SubscribeOnInternetConnectionMoniroting(Action<NetworkAccess> onConnectionChange,string id)
  {
    if (!subscriptions.ContainsKey(id))
    {
      subscriptions.Add(id, internetConnectionMonitor.Changed.ObserveOn(BE.App.Schedulers.UI).Subscribe(onConnectionChange));
    }
  }

  /// <summary>
  /// Disposes every connection subscription and then clears the map. The session event handlers are
  /// removed separately, in OnStop.
  /// </summary>
  protected override void OnDestroy()
  {
    if (subscriptions.Any())
    {
      foreach(var subscriber in subscriptions)
      {
        subscriber.Value.Dispose();
      }
    }
    subscriptions.Clear();
    base.OnDestroy();
  }

  /// <summary>
  /// Disposes and forgets the subscription stored under id, and ignores an unknown id. Afterwards
  /// the same id can subscribe again.
  /// </summary>
  public void UnsubscribeOnInternetConnectionMoniroting(string id)
  {
    if(subscriptions.ContainsKey(id))
    {
      subscriptions.First(s=>s.Key.Equals(id)).Value.Dispose();
      subscriptions.Remove(id);
    }
  }

  /// <summary>
  /// Shows the feature-not-available model through the navigation service's Present.
  /// </summary>
  public void ShowNotAvailableFeatureAlert()
  {
    _navigation.Present<FeatureNotAvailableModel>();
  }
  #endregion Methods
}
