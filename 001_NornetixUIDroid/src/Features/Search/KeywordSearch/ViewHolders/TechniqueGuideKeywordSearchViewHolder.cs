/*
 * Binds a technique guide hit. Only the header carries data: the title, the technique icon, and a
 * colour taken from the subspecialty id. UpdateData just makes the card's main view visible after
 * the base binding.
 */
using Android.Graphics;
using Android.Views;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Common;
using UITheme = Nornetix.Core.Presentation.Common.UITheme;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.ViewHolders
{
    public class TechniqueGuideKeywordSearchViewHolder : BaseKeywordSearchViewHolder
    {
        public TechniqueGuideKeywordSearchViewHolder(Android.Content.Context context)
        {
            _context = context;
        }

        public override void Initialize(View view)
        {
            base.Initialize(view);
            _mainView = view.FindViewById(Resource.Id.Technique_Guide);
        }

        public override bool IsThisIsCurrentModel(KeywordSearchHit model)
        {
            return _currentModel == model;
        }

        public override void UpdateHeader()
        {
            _headerTitle.Text = _currentModel.TechniqueGuideHit.Title;
            _headerIcon.SetImageResource(Resource.Drawable.technique_icon);

            // The colour lookup uses the id as a string. When there is no id, the header
            // background is left unchanged.
            if (_currentModel.TechniqueGuideHit.TopicSubspecialtyId.HasValue)
            {
                var color = Color.ParseColor(UITheme.ColorSchema.Current.GetSpecialtyColor(_currentModel.TechniqueGuideHit.TopicSubspecialtyId.Value.ToString()));
                _headerView.SetBackgroundColor(color);
            }
        }

        public override void UpdateData(KeywordSearchHit model)
        {
            base.UpdateData(model);
            
            _mainView.Visibility = ViewStates.Visible;
        }
    }
}
