/*
 * Presents an endlessly loading feed of activity items, filtered by the speciality chosen in the
 * user's site settings. Initialize must run first, because it builds both the filter and the
 * InfiniteCollectionEx. That collection's loader passes the shared _filter object to the activity
 * service on every fetch. OnStart rereads the settings, and so does each SettingsChangedMessage
 * while the model is started. When the speciality id changes, the filter is changed in place and
 * the collection reset, so later loads use the new speciality. ShowDetails maps an item at an
 * index to the navigation call for its target type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Activity;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Resources = Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Settings;

namespace Nornetix.Core.Presentation.Activity
{
    public class ActivityViewModel : ViewModel, ITrackable, IHasInitializer<ActivityViewModel.Params>, ITitleProvider
    {
        /// <summary>
        /// Initialization arguments; a null Include or PostTypes becomes an empty array in the
        /// filter.
        /// </summary>
        public class Params
        {
            public IEnumerable<ItemType> Include { get; set; }
            public IEnumerable<PostType> PostTypes { get; set; }
            public int ChunkSize { get; set; }
        }

        private readonly IActivityService _service;
        private readonly INavigationService _navigation;
        private readonly IMessenger _messenger;
        
        private Speciality _speciality;
        /// <summary>
        /// Shared with the loader lambda, which reads it on every fetch, so changes made to it
        /// affect later pages without rebuilding the collection.
        /// </summary>
        private ActivityFilter _filter;
        public ActivityViewModel(
            IActivityService service,
            INavigationService navigation,
            IMessenger messenger,
            CommentActions commentActions)
        {
            _service = service;
            _navigation = navigation;
            _messenger = messenger;
            CommentActions = commentActions;
        }

        public ICommand ShowDocument => CommentActions.ShowDocument;
        public ICommand ShowVideo => CommentActions.ShowVideo;
        public ICommand ShowArticle => CommentActions.ShowArticle;

        public Speciality Speciality
        {
            get => _speciality;
            private set
            {
                // Compares by Id, with null equal to null, so assigning a speciality with the same
                // id raises no notifications. Title is raised as well because it is computed from
                // Speciality.
                if (_speciality?.Id != value?.Id)
                {
                    _speciality = value;
                    OnPropertyChanged(nameof(Speciality));
                    OnPropertyChanged(nameof(Title));
                }
            }
        }

        /// <summary>
        /// Reads the filter, so it needs Initialize to have run first.
        /// </summary>
        public string SpecialityId => _filter.Speciality;
        public int ChunkSize { get; private set; }

        public InfiniteCollectionEx<ActivityItem> Activity { get; private set; }
        
        /// <summary>
        /// With no speciality the title falls back to the CollaborationBoard string; otherwise the
        /// speciality title fills the X_Dashboard format.
        /// </summary>
        public string Title => Speciality is not null
            ? string.Format(Localizer.Localize("X_Dashboard"), Speciality.Title)
            : Localizer.Localize("CollaborationBoard");

        public CommentActions CommentActions { get; }

        public void Initialize(Params parameters)
        {
            var speciality = GetSpecialityFromUserSettings();
            Initialize(speciality, parameters.Include, parameters.PostTypes, parameters.ChunkSize);
        }

        /// <summary>
        /// Untyped entry point; the cast throws InvalidCastException if parameters is not a Params.
        /// </summary>
        public void Initialize(object parameters)
        {
            Initialize((Params)parameters);
        }

        private void Initialize(Speciality speciality, IEnumerable<ItemType> include, IEnumerable<PostType> postTypes, int chunkSize)
        {
            Speciality = speciality;
            _filter = new ActivityFilter
            {
                Speciality = speciality?.Id,
                Include = include.SelfOrEmpty().ToArray(),
                Posts = postTypes.SelfOrEmpty().ToArray()
            };
            ChunkSize = chunkSize;
            
            // The loader is created once and captures the field rather than a snapshot of it, so
            // later updates to _filter.Speciality take effect on the next fetch.
            Activity = InfiniteCollection.HintedEx<ActivityItem>(async (options, ct) =>
            {
                return await _service.GetActivity(_filter, options, ct);
            }, chunkSize);
        }

        protected override void OnStart()
        {
            UpdateSpecialityFromSettings();

            // While registered, every settings change repeats the same id comparison; OnStop
            // unregisters this instance from all messages.
            _messenger.Register<SettingsChangedMessage>(this, message =>
            {
                UpdateSpecialityFromSettings();
            });
        }

        protected override void OnStop()
        {
            _messenger.Unregister(this);
        }

        /// <summary>
        /// index must lie within Activity.Items, and item types not listed in the switch are
        /// ignored. Videos go through the shared comment action command instead of the navigation
        /// service.
        /// </summary>
        public void ShowDetails(int index)
        {
            ActivityItem item = Activity.Items[index];

            switch (item.Target.Type)
            {
                case ItemType.Case:
                    _navigation.ShowCase(item.Case.GetLink());
                    break;
                case ItemType.Topic:
                    _navigation.ShowTopic(item.Topic.AsObjectLink());
                    break;
                case ItemType.Question:
                    _navigation.ShowQuestion(item.Question.AsObjectLink());
                    break;
                case ItemType.Video:
                    ShowVideo.Execute(item.Video.GetLink());
                    break;
                case ItemType.Podcast:
                    _navigation.ShowPodcast(item.Podcast.AsObjectLink());
                    break;
            }
        }
        
        private void UpdateSpecialityFromSettings()
        {
            Speciality newSpeciality = GetSpecialityFromUserSettings();

            // Example: settings switch from speciality A to B, so Speciality and the filter both
            // take B and Reset discards the loaded items. If the id is unchanged nothing is reset,
            // but loading is still triggered if needed.
            if (Speciality?.Id != newSpeciality?.Id)
            {
                Speciality = newSpeciality;
                _filter.Speciality = newSpeciality?.Id;
                Activity.Reset();
            }
            
            Activity.TriggerLoadingIfNeeded();
        }
        
        /// <summary>
        /// Returns null when the configured default id matches no speciality of the current site,
        /// which leaves the filter's speciality null and the title generic.
        /// </summary>
        private static Speciality GetSpecialityFromUserSettings()
        {
            var selectedSpecialityId = App.Session.SiteSettings.DefaultHomeSpecialty;
            return App.Session.Site.Specialties.FirstOrDefault(x => x.Id == selectedSpecialityId);
        }

        public Infrastructure.Analytics.Screen GetScreenInfo()
        {
            return new Infrastructure.Analytics.Screen()
            {
                Name = Resources.Analytics.GeneralDashboard
            };
        }
    }
}
