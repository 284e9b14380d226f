/*
 * Binds a topic hit. The header shows the title, topic icon and subspecialty colour, and the body
 * shows the topic's images through ShowImages. When the topic has no images, a placeholder is
 * tinted in that same colour instead. The placeholder's label and icon are looked up inside the
 * placeholder view, so that view must exist in the layout.
 */
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Common;
using UITheme = Nornetix.Core.Presentation.Common.UITheme;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.ViewHolders
{
    public class TopicKeywordSearchViewHolder : BaseKeywordSearchViewHolder
    {
        private View _emptyTopicView;
        private TextView _emptyTopicLabel;
        private ImageView _emptyTopicIcon;

        public TopicKeywordSearchViewHolder(Android.Content.Context context)
        {
            _context = context;
        }

        public override void Initialize(View view)
        {
            base.Initialize(view);
            
            _mainView = view.FindViewById(Resource.Id.Topic);
            _emptyTopicView = view.FindViewById(Resource.Id.Empty_Topic_View);
            // The label and icon are searched for within the placeholder view rather than the
            // whole card.
            _emptyTopicLabel = _emptyTopicView.FindViewById<TextView>(Resource.Id.Empty_Topic_Label);
            _emptyTopicIcon = _emptyTopicView.FindViewById<ImageView>(Resource.Id.Empty_Topic_Icon);
        }

        public override bool IsThisIsCurrentModel(KeywordSearchHit model)
        {
            return _currentModel == model;
        }

        public override void UpdateHeader()
        {
            _headerTitle.Text = _currentModel.TopicHit.Title;
            _headerIcon.SetImageResource(Resource.Drawable.topic_icon);
            // Unlike the video and question holders, this colour lookup runs unconditionally, with
            // the id converted to a string.
            var color = Color.ParseColor(UITheme.ColorSchema.Current.GetSpecialtyColor(_currentModel.TopicHit.SubspecialtyId.ToString()));
            _headerView.SetBackgroundColor(color);
        }

        public override void UpdateData(KeywordSearchHit model)
        {
            base.UpdateData(model);
            
            _mainView.Visibility = ViewStates.Visible;
            // An imageless topic passes an empty list here and relies on the placeholder below.
            ShowImages(model.TopicHit.Images.Select(x => x.Url).ToList());

            // The placeholder is shown for an imageless topic and hidden otherwise, so a recycled
            // card does not keep it.
            if (!model.TopicHit.Images.Any())
            {
                _emptyTopicView.Visibility = ViewStates.Visible;
                // The placeholder's icon and label get the same colour as the header.
                var color = Color.ParseColor(UITheme.ColorSchema.Current.GetSpecialtyColor(_currentModel.TopicHit.SubspecialtyId.ToString()));
                _emptyTopicIcon.SetColorFilter(color);
                _emptyTopicLabel.SetTextColor(color);
            }
            else
            {
                _emptyTopicView.Visibility = ViewStates.Gone;
            }
        }
    }
}
