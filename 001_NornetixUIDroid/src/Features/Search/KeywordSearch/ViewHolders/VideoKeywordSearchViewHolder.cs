/*
 * Binds a video hit. The header shows the title, video icon and specialty colour, and the body
 * shows an optional coloured title band, date, localized view count, description, rating, and a
 * thumbnail loaded with Glide. After base.UpdateData runs, the body reads the hit through
 * _currentModel rather than the model argument.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using UITheme = Nornetix.Core.Presentation.Common.UITheme;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.ViewHolders
{
    public class VideoKeywordSearchViewHolder : BaseKeywordSearchViewHolder
    {
        private View _footerView;
        private TextView _title;
        private LinearLayout _videoHeaderView;
        private ImageView _videoPreview;
        private TextView _dateLabel;
        private TextView _viewsLabel;
        private TextView _descripionLabel;
        private RatingBar _ratingBar;

        public VideoKeywordSearchViewHolder(Android.Content.Context context)
        {
            _context = context;
        }

        public override void Initialize(View view)
        {
            base.Initialize(view);

            _mainView = view.FindViewById(Resource.Id.Video);
            _footerView = view.FindViewById(Resource.Id.VideoFooter);
            _title = view.FindViewById<TextView>(Resource.Id.Title);
            _videoHeaderView = view.FindViewById<LinearLayout>(Resource.Id.VideoCell);
            _videoPreview = view.FindViewById<ImageView>(Resource.Id.VideoPreview);
            _dateLabel = view.FindViewById<TextView>(Resource.Id.DateLabel);
            _viewsLabel = view.FindViewById<TextView>(Resource.Id.ViewsLabel);
            _descripionLabel = view.FindViewById<TextView>(Resource.Id.Description);
            _ratingBar = view.FindViewById<RatingBar>(Resource.Id.VideoRatingBar);
        }

        public override bool IsThisIsCurrentModel(KeywordSearchHit model)
        {
            return _currentModel == model;
        }

        public override void UpdateHeader()
        {
            _headerTitle.Text = _currentModel.VideoHit.Title;
            _headerIcon.SetImageResource(Resource.Drawable.video_icon);
            
            if (_currentModel.VideoHit.Speciality != null)
            {
                // Without a Speciality, the header background is left as it was.
                var color = Color.ParseColor(UITheme.ColorSchema.Current.GetSpecialtyColor(_currentModel.VideoHit.Speciality?.Id));
                _headerView.SetBackgroundColor(color);
            }
        }

        public override void UpdateData(KeywordSearchHit model)
        {
            base.UpdateData(model);

            // The chained assignment makes both the main view and the footer visible.
            _mainView.Visibility = _footerView.Visibility = Android.Views.ViewStates.Visible;

            // The title band is looked up in Initialize and may be absent from the layout. In that
            // case, the title text and band colour are skipped.
            if (_videoHeaderView != null)
            {
                _title.Text = _currentModel.VideoHit.Title;

                // Unlike the header, there is no Speciality check here, so a null Speciality
                // passes a null id.
                var color = Color.ParseColor(UITheme.ColorSchema.Current.GetSpecialtyColor(_currentModel.VideoHit.Speciality?.Id));
                _videoHeaderView.SetBackgroundColor(color);
            }

            _dateLabel.Text = _currentModel.VideoHit.CreatedOn.ShortDateString();
            // The localized format string receives the view count as its first argument.
            _viewsLabel.Text = string.Format(Localizer.Localize("N_Views"), _currentModel.VideoHit.ViewsCount);
            _descripionLabel.Text = _currentModel.VideoHit.Body;
            // The score is passed through without rounding, unlike the podcast card's ceiling.
            _ratingBar.Rating = (float)_currentModel.VideoHit.Rating.Score;
            
            SetImageByUrl(_currentModel.VideoHit.Content.ThumbnailUrl);
        }

        public void SetImageByUrl(string url)
        {
            // Glide binds the request to the ImageView. Loading into the same view again replaces
            // any earlier request for it, so a recycled card does not get the previous thumbnail
            // late.
            Glide.With(_videoPreview).Load(url).Into(_videoPreview); 
        }
    }
}
