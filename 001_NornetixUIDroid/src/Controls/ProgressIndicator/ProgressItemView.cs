/*
 * Hosts one ProgressItem in a ConstraintLayout built from code: the constructor creates the item
 * at the given size, lets an optional callback configure it, then has it fill this layout.
 * ApplyStyle copies a circular progress style onto the item's label and arcs and returns the view
 * for chaining.
 */
using System;
using Android.Content;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Controls.ProgressIndicator;

public class ProgressItemView : ConstraintLayout
{
    private readonly ProgressItem pi;

    public ProgressItemView(Context context, float size, Action<ProgressItem> configure = null) : base(context)
    {
        // because control is created from code need to utilize custom attribute set ProgressItem
        pi = new ProgressItem(context, size, 0);
        
        // The callback runs before Fill, so the item is configured before it populates this
        // layout.
        configure?.Invoke(pi);

        pi.Fill(this);
    }

    public ProgressItem Item => pi;
    
    public ProgressItemView ApplyStyle(CircularProgressStyle style)
    {
        pi.ValueLabel.ApplyStyle(style.Label);
        // The normal and selected arcs share one thickness, converted from dp to pixels.
        pi.Normal.LineWidth = style.ArcThickness.Dp().Px;
        pi.Selected.LineWidth = style.ArcThickness.Dp().Px;
        pi.Normal.Color = style.Arc.Normal.BackgroundColor.AndroidColorOrTransparent();
        pi.Selected.Color = style.Arc.Selected.BackgroundColor.AndroidColorOrTransparent();
        return this;
    }
}
