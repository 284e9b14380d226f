/*
 * Builds and drives the row that heads a map chapter in a recycled tree list. Create builds the
 * row through PeakLayout from the two PassPeakInfo values, and the constructor looks up the title
 * and expander views and paints the surface with the header colour. SetExpanded hides or shows the
 * previews and rotates the expander to match. Bind keeps the row in step with a Chapter's Expanded
 * property for as long as the returned binding is held. CreateExpandCollapseInteraction supplies
 * the decoration that turns taps on the row's surface into node callbacks.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Controls.PassPeak;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;
using System;
using System.ComponentModel;
using Nornetix.Core.Presentation.Maps;
using Canvas = Android.Graphics.Canvas;

namespace Nornetix.UI.Droid.Maps;

public class MapChapterViewHolder : PeakItemViewHolder, IExpandable
{
    public MapChapterViewHolder(PeakLayout layout) : base(layout)
    {
        this.Title = this.ItemView.FindViewById<TextView>(Resource.Id.mapTitle);
        this.Toggler = this.ItemView.FindViewById<ImageView>(Resource.Id.btnExpander);
        this.Surface.SetBackgroundColor(new Color(ContextCompat
            .GetColor(this.ItemView.Context, Resource.Color.map_header_start_color)));
    }
    
    public TextView Title { get; }
    public ImageView Toggler { get; }

    /// <summary>
    /// Bind calls this with animated true, so property changes animate the expander, while other
    /// callers get the rotation applied at once by default.
    /// </summary>
    public void SetExpanded(bool expanded, bool animated = false)
    {
        HidePreviews(expanded);
        Toggler.ExpandRotate(expanded, animated);
    }
    
    /// <summary>
    /// Follows the chapter's expanded state while bound (it can change from elsewhere than a tap).
    /// </summary>
    public IBinding Bind(Chapter chapter)
    {
        PropertyChangedEventHandler handler = (_, args) =>
        {
            if (args.PropertyName == nameof(Chapter.Expanded))
                SetExpanded(chapter.Expanded, true);
        };
        chapter.PropertyChanged += handler;
        // The returned binding holds the unsubscribe action for this exact handler instance. It
        // has to be released before the holder shows another chapter, or the old chapter keeps
        // driving this row.
        return new GenericBinding(() => chapter.PropertyChanged -= handler);
    }

    public static MapChapterViewHolder Create(ViewGroup parent, PassPeakInfo medicalKnowledgeInfo, PassPeakInfo patientCareInfo)
    {
        return new MapChapterViewHolder(
            PeakLayout.Build(
                Resource.Layout.layout_map_chapter,
                new PeakLayout.Options(parent.Context,
                    (int)parent.Resources.GetDimension(Resource.Dimension.normalMapSurfaceY))
                {
                    MedicalKnowledge = medicalKnowledgeInfo.Available,
                    MedicalKnowledgePreview = medicalKnowledgeInfo.Preview,
                    PatientCare = patientCareInfo.Available,
                    PatientCarePreivew = patientCareInfo.Preview,
                }));
    }

    public static ITreeNodeViewHolderDecoration CreateExpandCollapseInteraction(Action<Node> callback)
    {
        return new ExpandCollapseDecoration((n, h) => callback?.Invoke(n))
        {
            ClickSurface = h => (h as MapChapterViewHolder)?.Surface
        };
    }
}
