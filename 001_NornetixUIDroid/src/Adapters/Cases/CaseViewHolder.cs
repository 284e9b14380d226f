/*
 * Fills a case list cell from a CaseBrief and opens that case when the cell is tapped. Initialize
 * must run once per cell before UpdateData, because it looks up the child views that UpdateData
 * writes to and attaches the click handler. UpdateData then runs for each brief the reused cell
 * shows, and each call replaces currentModel, which the click handler reads.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common.UITheme;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.Base;

namespace Nornetix.UI.Droid.Adapters.Cases
{
    /// <summary>
    /// Binds one CaseBrief to a reused case cell and opens the case when the cell is tapped.
    /// </summary>
    public class CaseViewHolder : Java.Lang.Object, IViewHolder<CaseBrief>
    {
        private View mainView;
        private View headerView;
        private TextView code;
        private TextView question;
        private TextView responses;
        private TextView comments;
        private ImageView image;
        /// <summary>
        /// Null until the first UpdateData, and taps before then are ignored.
        /// </summary>
        private CaseBrief currentModel;

        public void Initialize(View view)
        {
            mainView = view;
            headerView = view.FindViewById(Resource.Id.itemHeader);
            code = view.FindViewById<TextView>(Resource.Id.case_code);
            question = view.FindViewById<TextView>(Resource.Id.case_question);
            responses = view.FindViewById<TextView>(Resource.Id.case_responses);
            comments = view.FindViewById<TextView>(Resource.Id.case_comments);
            image = view.FindViewById<ImageView>(Resource.Id.case_image);

            // The handler reads currentModel, so it is attached once and opens the case bound last.
            mainView.Click += MainView_Click;
        }

        public void UpdateData(CaseBrief model)
        {
            currentModel = model;

            code.Text = model.Code;
            question.Text = model.Question;
            responses.Text = model.ResponsesCount.ToString();
            comments.Text = model.CommentsCount.ToString();

            // The header view may be absent from the layout. When there is no header or no
            // speciality, the cell keeps the colour it already had, which may be one set for a
            // case bound earlier.
            if (headerView != null && model.Speciality != null)
            {
                headerView.SetBackgroundColor(Color.ParseColor(ColorSchema.Current.GetSpecialtyColor(model.Speciality.Id)));
            }

            // Only the first image is shown; a case without images hides the picture.
            var url = model.Images?.FirstOrDefault();
            image.Visibility = url == null ? ViewStates.Gone : ViewStates.Visible;
            if (url != null)
            {
                Glide.With(image).Load(url).Into(image);
            }
        }

        private void MainView_Click(object sender, EventArgs e)
        {
            if (currentModel != null)
            {
                // The navigation service is resolved from ObjectFactory at tap time and is given
                // the link of the brief bound last.
                ObjectFactory.Instance.Get<INavigationService>().ShowCase(currentModel.GetLink());
            }
        }
    }
}
