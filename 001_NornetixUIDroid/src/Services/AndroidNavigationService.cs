using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.Core.Serialization;
using Nornetix.UI.Droid.Activities;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Services
{
    /// <summary>
    /// INavigationService on Android. A view model opens the activity that names it in
    /// NavigatableActivity, or the fragment that names it in NavigatableFragment, hosted in
    /// UniversalFragmentHostActivity; parameters travel serialized in the intent. Set starts a new
    /// task in place of the current screens; Put replaces the current screen.
    /// </summary>
    public class AndroidNavigationService : Java.Lang.Object, INavigationService, Application.IActivityLifecycleCallbacks
    {
        private static readonly Dictionary<Type, Type> activities = new();
        private static readonly Dictionary<Type, Type> fragments = new();

        private Activity current;

        static AndroidNavigationService()
        {
            foreach (var type in typeof(AndroidNavigationService).Assembly.GetTypes())
            {
                foreach (var attribute in type.GetCustomAttributes(typeof(NavigatableActivityAttribute), false).Cast<NavigatableActivityAttribute>())
                {
                    activities[attribute.ViewModelType] = type;
                }

                foreach (var attribute in type.GetCustomAttributes(typeof(NavigatableFragmentAttribute), false).Cast<NavigatableFragmentAttribute>())
                {
                    fragments[attribute.ViewModelType] = type;
                }
            }
        }

        public AndroidNavigationService()
        {
            ((Application)Application.Context).RegisterActivityLifecycleCallbacks(this);
        }

        private Context Context => (Context)current ?? Application.Context;

        public void Navigate(NavItem item, NavOptions options)
        {
            var intent = CreateIntent(item.Type);

            // Parameters holding callbacks or live objects (IPassByReference) travel by reference,
            // and so do a presented modal's: it edits the presenter's own objects, which stay alive
            // beneath it.
            if (item.Parameters is Core.Presentation.Cases.PostNewCase.IPassByReference
                || item.Parameters != null && options?.Type == NavigationType.Present && typeof(IModalViewModel).IsAssignableFrom(item.Type)
                && fragments.TryGetValue(item.Type, out var modal) && typeof(IWithParametersByReference).IsAssignableFrom(modal))
            {
                intent.SetParametersByRef(item.Parameters);
            }
            else if (item.Parameters != null)
            {
                intent.SetParameters(Serializer.Current.Serialize(item.Parameters));
            }

            Start(intent, options);
        }

        private Intent CreateIntent(Type modelType)
        {
            if (activities.TryGetValue(modelType, out var activityType))
            {
                return new Intent(Context, activityType).SetModelType(modelType);
            }

            if (fragments.TryGetValue(modelType, out var fragmentType))
            {
                return new Intent(Context, typeof(UniversalFragmentHostActivity))
                    .SetFragmentType(fragmentType)
                    .SetModelType(modelType);
            }

            throw new NotSupportedException($"No screen shows {modelType.Name}.");
        }

        private void Start(Intent intent, NavOptions options)
        {
            if (options != null)
            {
                // Screens read the kind of navigation that opened them (a Set shows the side menu).
                intent.PutExtra("navigation.Type", (int)options.Type);
            }

            if (options?.Type is NavigationType.Set)
            {
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            }

            if (options?.Animated == false)
            {
                intent.AddFlags(ActivityFlags.NoAnimation);
            }

            var replaced = options?.Type == NavigationType.Put ? current : null;
            Context.StartActivity(intent);
            replaced?.Finish();
        }

        public void Navigate<T>(NavOptions options) where T : ViewModel => Navigate(NavItem.Create<T>(), options);

        public void Set<T>() where T : ViewModel => Set(NavItem.Create<T>());

        public void Push<T>() where T : ViewModel => Push(NavItem.Create<T>());

        public void Put<T>() where T : ViewModel => Put(NavItem.Create<T>());

        public void Present<T>() where T : ViewModel => Present(NavItem.Create<T>());

        public void Navigate<T>(object parameters, NavOptions options) where T : ViewModel, IHasInitializer => Navigate(NavItem.Create<T>(parameters), options);

        public void Set<T>(object parameters) where T : ViewModel, IHasInitializer => Set(NavItem.Create<T>(parameters));

        public void Push<T>(object parameters) where T : ViewModel, IHasInitializer => Push(NavItem.Create<T>(parameters));

        public void Put<T>(object parameters) where T : ViewModel, IHasInitializer => Put(NavItem.Create<T>(parameters));

        public void Present<T>(object parameters) where T : ViewModel, IHasInitializer => Present(NavItem.Create<T>(parameters));

        public void Set(NavItem item) => Navigate(item, NavOptions.AnimatedSet());

        public void Push(NavItem item) => Navigate(item, NavOptions.AnimatedPush());

        public void Put(NavItem item) => Navigate(item, NavOptions.AnimatedPut());

        public void Present(NavItem item) => Navigate(item, new NavOptions { Type = NavigationType.Present });

        public void Back() => current?.Finish();

        public void ShowLogin(NavOptions options = null, NavItem next = null)
        {
            // The page the sign-in is asked for (a link while signed out) opens once signed in.
            var intent = new Intent(Context, typeof(LoginActivity));
            Start(next != null ? intent.SetParametersByRef(next) : intent, options);
        }

        /// <summary>
        /// A view intent: a site's link comes back to the app's own link activity, unless external,
        /// which opens it in the browser.
        /// </summary>
        public void ShowUrl(string url, bool external = false)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            if (external)
            {
                intent.Selector = Intent.MakeMainSelectorActivity(Intent.ActionMain, Intent.CategoryAppBrowser);
            }

            Context.StartActivity(intent);
        }

        public void OpenPdfLink(string url) => ShowUrl(url, true);

        public void TopicsSpecialitiesList() => Set<Core.Presentation.Topics.SelectSpecialityViewModel>();

        public void TopicsSpecialityTopics(ObjectLink speciality) => Push(new NavItem { Type = typeof(Core.Presentation.Topics.SpecialtyTopicMapViewModel), Parameters = speciality });

        /// <summary>
        /// The skill's rows pass a 1-based skill number; the skill's model shares the open guide's
        /// model, so it travels by reference, made as 008's factory makes it.
        /// </summary>
        public void ShowTechniqueGuideSkill(TechniqueGuideViewModel model, int section, int skillIndex) => PushByReference(ViewModelFactory.Instance.TechniqueGuideSkill(model, section, skillIndex - 1));

        public void ShowTechniqueGuideSkillVideos(string skillId) => Push(new NavItem { Type = typeof(Core.Presentation.Videos.TgSkillVideoViewModel), Parameters = skillId });

        public void ShowRelatedEvidences(EvidenceTarget target, bool loadChart = true, int chunkSize = 10) => PushByReference(ViewModelFactory.Instance.RelatedEvidenceViewModel(target, chunkSize, loadChart));

        public void ShowSpecialitySettings() => Push<Core.Presentation.Settings.SpecialitySettingsViewModel>();

        public void ShowSearch() => Push<Core.Presentation.Search.SearchViewModel>();

        public void ShowRegistration() => Push<Core.Presentation.Account.CreateAccountViewModel>();

        public void ShowRegistrationConfirm() => Push<Core.Presentation.Account.ConfirmEmailViewModel>();

        public void ShowCMEMenu() => Context.StartActivity(new Intent(Context, typeof(Activities.CME.CMEMenuActivity)));

        /// <summary>
        /// The media in the full-screen media dialog over the current screen, as a case shows its
        /// media (no screen names the modal's model).
        /// </summary>
        public void ShowMediaCollectionModal(MediaCollectionModalViewModel model) =>
            Fragments.MediaCollectionDialogFragment.Create(model.Media.Items.ToList()).Show(((AndroidX.Fragment.App.FragmentActivity)current).SupportFragmentManager, null);

        public void ShowRequestSkillEvaluation(ObjectLink skillLink, string groupId) => PushByReference(ViewModelFactory.Instance.RequestSkillEvaluation(skillLink, groupId));

        /// <summary>
        /// Opens the screen of a model that its Initialize overloads (not IHasInitializer) set up:
        /// the model itself goes by reference to the screen, which shows it as it is.
        /// </summary>
        private void PushByReference(ViewModel model) => Start(CreateIntent(model.GetType()).SetParametersByRef(model), NavOptions.AnimatedPush());

        public void ShowOutdatedAppScreen() => ShowUrl("market://details?id=" + Context.PackageName, true);

        public void ShowPurchaseScreen(PurchaceScreenType screen)
        {
        }

        public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState) => current = activity;

        public void OnActivityResumed(Activity activity) => current = activity;

        public void OnActivityDestroyed(Activity activity)
        {
            if (current == activity)
            {
                current = null;
            }
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }
    }
}
