/*
 * Binds a video summary row: a title and specialty-coloured header when the layout has a header,
 * the date, view count, description, rating and a Glide thumbnail. Initialize must run before
 * UpdateData. A tap opens the link of the last bound video through the navigation service. The
 * click handler is removed and added again on each bind, so it stays attached once.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Nornetix.Core.BusinessLogic.Videos;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common.UITheme;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.Base;
using System;

namespace Nornetix.UI.Droid.Adapters.Video;

public class VideoViewHolder : Java.Lang.Object, IViewHolder<VideoBrief>
{
    private View mainView;
    private TextView title;
    private TextView dateLabel;
    private TextView viewsLabel;
    private TextView descripionLabel;
    private LinearLayout headerView;
    private VideoBrief currentModel;
    private ImageView videoPreview;
    private RatingBar ratingBar;

    public void Initialize(View view)
    {
        mainView = view;
        title = view.FindViewById<TextView>(Resource.Id.video_title);
        headerView = view.FindViewById<LinearLayout>(Resource.Id.container_header);
        videoPreview = view.FindViewById<ImageView>(Resource.Id.video_preview);
        dateLabel = view.FindViewById<TextView>(Resource.Id.created_date);
        viewsLabel = view.FindViewById<TextView>(Resource.Id.views);
        descripionLabel = view.FindViewById<TextView>(Resource.Id.description);
        ratingBar = view.FindViewById<RatingBar>(Resource.Id.rating_bar);
    }

    public void UpdateData(VideoBrief model)
    {
        // The one-argument form always wires the click.
        UpdateData(model, true);
    }

    public void UpdateData(VideoBrief model, bool bindClick)
    {
        currentModel = model;

        // Layouts without the header container skip both the title and the specialty colour.
        if (headerView != null)
        {
            title.Text = model.Title;

            var color = Color.ParseColor(ColorSchema.Current.GetSpecialtyColor(model.Speciality?.Id));
            headerView.SetBackgroundColor(color);
        }

        dateLabel.Text = model.CreatedOn.ShortDateString();
        // N_Views is a localized format string, and the view count fills its placeholder.
        viewsLabel.Text = string.Format(Localizer.Localize("N_Views"), model.ViewsCount);
        descripionLabel.Text = model.Body;

        // A null Rating empties the bar so the recycled view shows no earlier score.
        if (model.Rating != null)
        {
            ratingBar.Rating = (float)model.Rating.Score;
        }
        else
        {
            ratingBar.Rating = 0f;
        }

        // With no thumbnail URL the preview is cleared, along with any pending load.
        if (model.Content?.ThumbnailUrl != null)
        {
            SetImageByUrl(model.Content.ThumbnailUrl);
        }
        else
        {
            Glide.With(videoPreview).Clear(videoPreview);
        }

        if (bindClick)
        {
            // Removing first keeps a reused view from gaining a second handler; removing a handler
            // that was never attached does nothing.
            UnSubscribe();
            Subscribe();
        }
    }

    public bool IsThisIsCurrentModel(VideoBrief model)
    {
        return currentModel == model;
    }

    private void Subscribe()
    {
        mainView.Click += MainView_Click;
    }

    private void UnSubscribe()
    {
        mainView.Click -= MainView_Click;
    }

    private void SetImageByUrl(string url)
    {
        Glide.With(videoPreview).Load(url).Into(videoPreview);
    }

    private void MainView_Click(object sender, EventArgs e)
    {
        // currentModel is read at tap time, so the tap follows whichever video was bound last.
        ObjectFactory.Instance.Get<INavigationService>().ShowVideo(currentModel.GetLink());
    }
}
