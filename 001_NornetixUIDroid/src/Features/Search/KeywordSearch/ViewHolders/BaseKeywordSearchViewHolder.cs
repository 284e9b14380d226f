using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Nornetix.Core.Data.Searching;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.ViewHolders
{
    /// <summary>
    /// Base of the keyword search cards: a coloured header (title and icon), the card's own main
    /// view, and a row of images. Each hit type fills the header and its main view.
    /// </summary>
    public abstract class BaseKeywordSearchViewHolder : Java.Lang.Object
    {
        protected Context _context;
        protected View _itemView;
        protected View _mainView;
        protected View _headerView;
        protected TextView _headerTitle;
        protected ImageView _headerIcon;
        protected LinearLayout _imagesView;
        protected KeywordSearchHit _currentModel;

        public virtual void Initialize(View view)
        {
            _itemView = view;

            _headerView = view.FindViewById(Resource.Id.Header);
            _headerTitle = view.FindViewById<TextView>(Resource.Id.Header_Title);
            _headerIcon = view.FindViewById<ImageView>(Resource.Id.Header_Icon);
            _imagesView = view.FindViewById<LinearLayout>(Resource.Id.Images_List);
        }

        public abstract bool IsThisIsCurrentModel(KeywordSearchHit model);

        public virtual void UpdateHeader()
        {
        }

        public virtual void UpdateData(KeywordSearchHit model)
        {
            _currentModel = model;

            // Holders that skip base.Initialize have no header to fill.
            if (_headerView != null)
            {
                UpdateHeader();
            }
        }

        protected void ShowImages(IList<string> urls)
        {
            if (_imagesView == null)
            {
                return;
            }

            // Recycled cards keep the previous hit's images until they are cleared here.
            _imagesView.RemoveAllViews();
            _imagesView.Visibility = urls.Count > 0 ? ViewStates.Visible : ViewStates.Gone;

            foreach (var url in urls)
            {
                var image = new ImageView(_context);
                _imagesView.AddView(image);
                Glide.With(image).Load(url).Into(image);
            }
        }
    }
}
