/*
 * Lists a case's outcomes with one group per outcome procedure and one child row per section,
 * where each section row shows its media in a horizontal strip. Both levels index
 * viewModel.Case.Layout.Outcomes and look up the procedure number through viewModel.GetProcedure.
 * When the adapter is used as an expandable section, ReuseView builds an outcome's header and
 * appends every section row into that same layout. MediaItemClick must be assigned before rows are
 * created, because it is passed on only when a section holder and its image adapter are first
 * built.
 */
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Extensions;
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Adapters.Dashboard;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Presentation.Common;

using ExpandableListAdapter = Android.Widget.BaseExpandableListAdapter;

namespace Nornetix.UI.Droid.Adapters.Case
{
    public class OutcomesSectionAdapter : SimpleExpandableListAdapter, IExpandableSectionAdapter
    {
        private readonly Context context;
        private CaseViewModel viewModel;

        public OutcomesSectionAdapter(Context context, CaseViewModel viewModel)
        {
            this.context = context;
            this.viewModel = viewModel;
        }

        /// <summary>
        /// One group per outcome; ChildrenCount reports the same number because, as a section, each
        /// outcome is rendered as one combined view by ReuseView.
        /// </summary>
        public override int GroupCount => viewModel.Case.Layout.Outcomes.Length;
        public int ChildrenCount => this.GroupCount;

        public string SectionName => Localizer.Localize("Case_Outcomes");

        public int IconResourceId => Resource.Drawable.ic_action_case_outcomes;

        public Action<string> MediaItemClick { get; internal set; }

        public override int GetChildrenCount(int groupPosition)
        {
            return viewModel.Case.Layout.Outcomes[groupPosition].Sections.Length;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            View view = convertView ?? LayoutInflater.From(this.context).Inflate(Resource.Layout.CaseOutcomesListItem, null, false);
            // Outcomes hold a procedure reference that is resolved to the full CaseProcedure
            // through the view model.
            CaseProcedure outcome = viewModel.GetProcedure(viewModel.Case.Layout.Outcomes[groupPosition].Procedure);
            ResetViewUI(view, outcome);
            return view;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            View view = convertView ?? LayoutInflater.From(this.context).Inflate(Resource.Layout.CaseOutcomesSectionListItem, null, false);
            CaseProcedureSection outcome = viewModel.Case.Layout.Outcomes[groupPosition].Sections[childPosition];
            CaseProcedure procedure = viewModel.GetProcedure(viewModel.Case.Layout.Outcomes[groupPosition].Procedure);
            ResetViewUI(view, outcome, procedure);

            return view;
        }

        public View ReuseView(View convertedView, int childPosition, ViewGroup parent)
        {
            var layout = convertedView as ViewGroup;
            if (layout != null)
            {
                // Keeps the first child, the header, and drops section rows appended by an earlier
                // bind, so rows do not pile up on reuse. For example, a header plus 3 sections
                // gives ChildCount 4, and RemoveViews(1, 3) leaves only the header.
                layout.RemoveViews(1, layout.ChildCount - 1);
            }

            // The header is rebound into the same converted view, and its sections are appended
            // below it.
            View view = GetGroupView(childPosition, true, convertedView, parent);

            layout = view as ViewGroup;

            if (layout != null)
            {
                var groupView = this.GetChildrenCount(childPosition);
                for (int i = 0; i < groupView; i++)
                {
                    // Each section row is inflated fresh with a null convertView and appended.
                    // isLastChild is true only for the final index, so with 3 sections only i = 2
                    // gets true.
                    layout.AddView(GetChildView(childPosition, i, i == groupView - 1, null, null));
                }
            }

            return view;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Section rows are not selectable; interaction happens through the media items inside
            // them.
            return false;
        }

        private void ResetViewUI(View view, CaseProcedure outcome)
        {
            OutcomesViewHolder viewHolder = view.Tag as OutcomesViewHolder;
            if (viewHolder == null)
            {
                viewHolder = new OutcomesViewHolder(view);
                view.Tag = viewHolder;
            }
            viewHolder.UpdateData(outcome);
        }

        private void ResetViewUI(View view, CaseProcedureSection outcome, CaseProcedure procedure)
        {
            OutcomesSectionViewHolder viewHolder = view.Tag as OutcomesSectionViewHolder;
            if (viewHolder == null)
            {
                viewHolder = new OutcomesSectionViewHolder(view);
                // Copied only when the holder is created, so reassigning MediaItemClick on the
                // adapter later does not reach existing holders.
                viewHolder.MediaItemClick = MediaItemClick;
                view.Tag = viewHolder;
            }
            viewHolder.UpdateData(outcome, viewModel, procedure);
        }
    }

    /// <summary>
    /// Holds a section title and a single-row horizontal grid of media with a divider. Its image
    /// adapter is created on the first bind that has media and is then refilled on later binds.
    /// </summary>
    internal class OutcomesSectionViewHolder : Java.Lang.Object
    {
        private View view;
        private RecyclerView recyclerImage;
        private ImageRecyclerAdapter imageRecyclerAdapter;
        private TextView title;

        public Action<string> MediaItemClick { get; internal set; }

        public OutcomesSectionViewHolder(View view)
        {
            this.view = view;
            recyclerImage = view.FindViewById<RecyclerView>(Resource.Id.recyclerImage);
            recyclerImage.AddItemDecoration(Helpers.Divider.Create(view.Context, 0, Resource.Color.imagesliderline, 1));
            this.title = view.FindViewById<TextView>(Resource.Id.tvLabel);
            GridLayoutManager gridLayoutManager = new GridLayoutManager(view.Context, 1, GridLayoutManager.Horizontal, false);
            recyclerImage.SetLayoutManager(gridLayoutManager);
        }

        internal void UpdateData(CaseProcedureSection model, CaseViewModel viewModel, CaseProcedure procedure)
        {
            // For example, a section of type T under procedure number 2 is titled "T P2".
            title.Text = $"{model.Type} P{procedure.Number}";
            var media = viewModel.GetSectionMedia(model);
            if (media.Any())
            {
                if (imageRecyclerAdapter == null)
                {
                    imageRecyclerAdapter = new ImageRecyclerAdapter(media);
                    // The click callback is handed over only here, when the adapter is created;
                    // later binds keep the first one.
                    imageRecyclerAdapter.MediaItemClick = MediaItemClick;
                }
                else
                {
                    // A rebound holder keeps its adapter and swaps in the new section's media.
                    imageRecyclerAdapter.SetMedia(media);
                }

                recyclerImage.SetAdapter(imageRecyclerAdapter);
                recyclerImage.Visibility = ViewStates.Visible;
            }
            else
            {
                // With no media the adapter is detached and the strip collapses with Gone, so it
                // takes no space.
                recyclerImage.SetAdapter(null);
                recyclerImage.Visibility = ViewStates.Gone;
            }
        }

    }

    /// <summary>
    /// Renders the group header for one procedure as a single styled string in procedureTitle.
    /// </summary>
    internal class OutcomesViewHolder : Java.Lang.Object
    {
        private View view;
        private Context context;
        private TextView procedureTitle;

        public OutcomesViewHolder(View view)
        {
            this.view = view;
            this.context = view.Context;
            this.procedureTitle = view.FindViewById<TextView>(Resource.Id.CaseProcedureTitle);
        }

        internal void UpdateData(CaseProcedure procedure)
        {
            var titlePrefix = $"PROCEDURE {procedure.Number}: ";
            // A null operation name becomes empty, so the header still shows its prefix and date.
            var title = (procedure.OperationPerformed ?? string.Empty).ToUpper();
            var dop = procedure.DateOfSurgery.HasValue ? $"\nDOP: {procedure.DateOfSurgery.Value.ShortDateString()}" : string.Empty;
            var resultString = new Android.Text.SpannableString(titlePrefix + title + dop);
            // The bold and colour spans start after the prefix, so only the operation and DOP
            // parts are styled. For example, procedure 1 with "Repair" and no date gives
            // "PROCEDURE 1: REPAIR": the prefix is 13 characters long, so the spans cover 13 to
            // 19. ExclusiveExclusive keeps text inserted at either edge outside the span.
            resultString.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold), titlePrefix.Length, titlePrefix.Length + title.Length + dop.Length, Android.Text.SpanTypes.ExclusiveExclusive);

            resultString.SetSpan(new Android.Text.Style.ForegroundColorSpan(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(this.context, Resource.Color.primaryDarkMod))), titlePrefix.Length, titlePrefix.Length + title.Length + dop.Length, Android.Text.SpanTypes.ExclusiveExclusive);
            this.procedureTitle.TextFormatted = resultString;
        }
    }
}
