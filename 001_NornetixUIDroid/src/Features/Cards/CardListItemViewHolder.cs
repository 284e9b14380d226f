/*
 * Fills one row of a card listing: Initialize finds the four text views once, and UpdateData
 * writes a CardListItem into them.
 */
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cards;
using Nornetix.UI.Droid.Adapters.Base;

namespace Nornetix.UI.Droid.Features.Cards;

/// <summary>
/// One card of a listing: its specialty, topic, last repetition and progress.
/// </summary>
public class CardListItemViewHolder : Java.Lang.Object, IViewHolder<CardListItem>
{
    private TextView specialty;
    private TextView topic;
    private TextView lastRepetition;
    private TextView progress;

    public void Initialize(View view)
    {
        specialty = view.FindViewById<TextView>(Resource.Id.specialty);
        topic = view.FindViewById<TextView>(Resource.Id.topic);
        lastRepetition = view.FindViewById<TextView>(Resource.Id.lastRepetition);
        progress = view.FindViewById<TextView>(Resource.Id.progress);
    }

    public void UpdateData(CardListItem model)
    {
        // A null Specialty or Topic gives a null text rather than an exception.
        specialty.Text = model.Specialty?.Title;
        topic.Text = model.Topic?.Title;
        lastRepetition.Text = model.LastRepetitionDate;
        // Progress is read through its Value and shown as a percentage; 40 shows as 40%.
        progress.Text = $"{model.Progress.Value}%";
    }
}
