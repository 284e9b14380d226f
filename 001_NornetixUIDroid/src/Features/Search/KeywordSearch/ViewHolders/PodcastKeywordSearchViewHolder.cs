/*
 * Binds a podcast search hit to a card showing title, author, specialty-tinted icon, path,
 * artwork, duration and rating. It then attaches the card to the playback object for that podcast,
 * so the card can swap its listen button for an inline player. SetPlayback moves the
 * PropertyChanged subscription from the old playback to the new one, so a recycled holder reacts
 * only to the hit it shows. Each notification is routed to one of three update methods, and each
 * method refreshes one part of the player. Initialize must run first, because it fills every view
 * field that the other methods read.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Media;
using Nornetix.Core.Presentation.Podcasts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Helpers;
using System;
using UITheme = Nornetix.Core.Presentation.Common.UITheme;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.ViewHolders
{
    public class PodcastKeywordSearchViewHolder : BaseKeywordSearchViewHolder
    {
        private ImageView _artwork;
        private TextView _title;
        private TextView _author;
        private TextView _icon;
        private TextView _path;
        private TextView _listenButton;
        private TextView _durationLabel;
        private TextView _scoreLabel;
        private RatingBar _ratingBar;
        private TextView _votesCount;

        private ImageButton _controlButton;
        private ProgressBar _track;
        private TextView _trackDuration;

        /// <summary>
        /// This is the playback for the hit currently bound. It is null when no PodcastPlaybacks
        /// was given or none was returned for the podcast, and then the taps below do nothing.
        /// </summary>
        private PodcastPlayback _playback;

        /// <summary>
        /// Optional constructor argument. When it is null, no card gets a playback.
        /// </summary>
        private readonly PodcastPlaybacks _podcastPlaybacks;

        public PodcastKeywordSearchViewHolder(Android.Content.Context context, PodcastPlaybacks podcastPlaybacks = null)
        {
            _context = context;
            _podcastPlaybacks = podcastPlaybacks;
        }

        public override void Initialize(View view)
        {
            base.Initialize(view);

            _mainView = view.FindViewById(Resource.Id.Podcast);
            _artwork = view.FindViewById<ImageView>(Resource.Id.Artwork);
            _title = view.FindViewById<TextView>(Resource.Id.Title);
            _author = view.FindViewById<TextView>(Resource.Id.Author);
            _icon = view.FindViewById<TextView>(Resource.Id.Icon);
            _path = view.FindViewById<TextView>(Resource.Id.Path);
            _listenButton = view.FindViewById<TextView>(Resource.Id.ListenButton);
            _durationLabel = view.FindViewById<TextView>(Resource.Id.Podcast_Duration_Label);
            _scoreLabel = view.FindViewById<TextView>(Resource.Id.Podcast_Score_Label);
            _ratingBar = view.FindViewById<RatingBar>(Resource.Id.PodcastRatingBar);
            _votesCount = view.FindViewById<TextView>(Resource.Id.Podcast_Votes_Count);

            //Control
            _controlButton = view.FindViewById<ImageButton>(Resource.Id.Podcast_Control_Button);
            _track = view.FindViewById<ProgressBar>(Resource.Id.Podcast_Track);
            _trackDuration = view.FindViewById<TextView>(Resource.Id.Podcast_Track_Duration);

            var barColor = UITheme.ColorSchema.NavigationBarBackground.HexAsColor();
            var color = ColorStateList.ValueOf(barColor);
            // The control button's background is built from the navigation bar colour and a size
            // of 15 passed through GetPx. The track's progress uses the same colour.
            _controlButton.Background = view.Context.GetPx(15.0F).Circle(barColor);
            _track.SetProgressTint(color);
            _track.SetProgressBackgroundTint(ColorStateList.ValueOf("#c0c0c0".HexAsColor()));

            // These handlers are attached once and read _playback at tap time, so they follow
            // whichever hit is bound without being re-attached.
            _listenButton.Click += (sender, args) =>
            {
                _playback?.Play();
            };

            _controlButton.Click += (sender, arts) =>
            {
                _playback?.Toggle();
            };
        }

        public override bool IsThisIsCurrentModel(KeywordSearchHit model)
        {
            return _currentModel == model;
        }

        public override void UpdateHeader()
        {
            var model = _currentModel;

            _headerTitle.Text = model.PodcasHit.Title;
            _headerIcon.SetImageResource(Resource.Drawable.podcast_icon);

            // A null Specialty passes a null id to GetSpecialtyColor.
            var color = Color.ParseColor(UITheme.ColorSchema.Current.GetSpecialtyColor(model.PodcasHit.Specialty?.Id));
            _headerView.SetBackgroundColor(color);
        }

        public override void UpdateData(KeywordSearchHit model)
        {
            base.UpdateData(model);
            
            _mainView.Visibility = ViewStates.Visible;

            var podcast = model.PodcasHit;
            var userName = podcast.Author?.GetFullName();

            _title.Text = podcast.Title;
            _author.Text = userName;
            // The author line is hidden when the name is null or empty.
            _author.SetVisibleOrGone(!string.IsNullOrEmpty(userName));

            var color = UITheme.ColorSchema.Current.GetSpecialtyColor(podcast.Specialty?.Id).HexAsColor();
            _icon.SetDrawablesTint(color);

            _path.Text = podcast.Path;
            
            _artwork.SetImageBitmapFromUrlOrDefault(podcast.ArtworkUrl);
            _durationLabel.Text = MediaDuration.Format(podcast.Duration);
          
            // The label shows one decimal, but the bar rounds up. For example, a score of 3.24
            // shows "3.2" beside 4 filled stars.
            _scoreLabel.Text = $"{podcast.Rating.Score:0.0}";
            _ratingBar.Rating = (float)Math.Ceiling(podcast.Rating.Score);
            _votesCount.Text = $"({podcast.Rating.VotesCount})";

            SetPlayback(model);
        }

        private void SetPlayback(KeywordSearchHit model)
        {
            var podcast = model.PodcasHit;
            var playback = _podcastPlaybacks?.GetPlaybackFor(podcast);

            // The handler is detached from the previous hit's playback, so its events no longer
            // update this recycled card.
            if (_playback != null)
            {
                _playback.PropertyChanged -= Playback_PropertyChanged;
            }

            _playback = playback;

            if (_playback != null)
            {
                // The current state is pushed at once, so a podcast that is already active or
                // playing shows correctly before any event arrives.
                UpdateActiveState();
                UpdatePlayingState();
                UpdateTimeInfo();

                _playback.PropertyChanged += Playback_PropertyChanged;
            }
        }

        private void Playback_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Property names other than these three are ignored.
            if (e.PropertyName == nameof(PodcastPlayback.Active))
            {
                UpdateActiveState();
            }
            else if (e.PropertyName == nameof(PodcastPlayback.Playing))
            {
                UpdatePlayingState();
            }
            else if (e.PropertyName == nameof(PodcastPlayback.Time))
            {
                UpdateTimeInfo();
            }
        }

        private void UpdateActiveState()
        {
            // An active playback replaces the listen button and duration label with the control
            // button, the progress track and its duration text.
            var active = _playback.Active;
            _listenButton.SetVisible(!active);
            _durationLabel.SetVisible(!active);
            _controlButton.SetVisible(active);
            _track.SetVisible(active);
            _trackDuration.SetVisible(active);
        }

        private void UpdatePlayingState()
        {
            _controlButton.SetImageResource(_playback.Playing ? Resource.Drawable.pause_podcast : Resource.Drawable.podcast_play_button);
        }

        private void UpdateTimeInfo()
        {
            // ProgressBar takes integers, so both values are scaled by 1000 and truncated. For
            // example, Duration 125.5 and Current 40.25 give Max 125500 and Progress 40250.
            _track.Max = (int)(_playback.Time.Duration * 1000.0);
            _track.Progress = (int)(_playback.Time.Current * 1000.0);
            _trackDuration.Text = MediaDuration.Format(_playback.Time.Duration);
        }
    }
}
