/*
 * Binds a view model's specialty list to recycled rows, reading each item by its position when a
 * row is bound. Each holder subscribes to the mastery parts of the item it shows and unsubscribes
 * when it is rebound. A change to a part's Version then redraws only the row that currently shows
 * that part. A tap passes the holder's current adapter position to the view model's Selected.
 */
using System;
using System.ComponentModel;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.UI.Droid.Adapters
{
    /// <summary>
    /// Lists the view model's specialties, one row each with the icon, the specialty's title and,
    /// where the list offers them, its medical knowledge's and patient care's mastery as they come;
    /// reads the view model directly, so it holds no copy, and a tap selects that specialty.
    /// </summary>
    public class SpecialtiesListAdapter : RecyclerView.Adapter
    {
        private readonly SelectSpecialityViewModel viewModel;

        public SpecialtiesListAdapter(SelectSpecialityViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        /// <summary>
        /// Drawable shown at the start of each row; 0 shows none.
        /// </summary>
        public int Icon { get; set; }

        public override int ItemCount => viewModel.Items.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_specialty_item, parent, false);
            var holder = new SpecialtyViewHolder(view);
            // Attached once per holder, and AdapterPosition is read at tap time, so a recycled row
            // selects the item it now shows rather than the one it was created for.
            view.Click += (sender, e) => viewModel.Selected(holder.AdapterPosition);
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = (SpecialtyViewHolder)holder;
            vh.Title.Text = viewModel.Items[position].Specialty.Title;
            // Icon is read on every bind, so a changed value reaches only rows bound afterwards;
            // with 0 the image is cleared and the view is collapsed.
            vh.Icon.SetImageResource(Icon);
            vh.Icon.Visibility = Icon == 0 ? ViewStates.Gone : ViewStates.Visible;
            vh.Show(viewModel.Items[position], viewModel.MedicalKnowledgeInfo.Available, viewModel.PatientCareInfo.Available);
        }

        private class SpecialtyViewHolder : RecyclerView.ViewHolder
        {
            public SpecialtyViewHolder(View itemView) : base(itemView)
            {
                Icon = itemView.FindViewById<ImageView>(Resource.Id.icon);
                Title = itemView.FindViewById<TextView>(Resource.Id.title);
                MedicalKnowledge = itemView.FindViewById<TextView>(Resource.Id.specialty_medical_knowledge);
                PatientCare = itemView.FindViewById<TextView>(Resource.Id.specialty_patient_care);
            }

            private SpecialtyItem item;

            public TextView MedicalKnowledge { get; }

            public TextView PatientCare { get; }

            /// <summary>
            /// The item's mastery, shown again as each part of it is updated, until another item
            /// is bound.
            /// </summary>
            public void Show(SpecialtyItem shown, bool medicalKnowledge, bool patientCare)
            {
                // Unsubscribing from the previous item first keeps a recycled holder from
                // redrawing for an item it no longer shows; on the first bind item is null and
                // Follow skips it.
                Follow(item, false);
                item = shown;
                Follow(item, true);
                // A line shows only where the list offers that kind and the item has it; when the
                // item lacks it, Update leaves the old text untouched, and that text stays hidden.
                MedicalKnowledge.Visibility = medicalKnowledge && item.MedicalKnowledge != null ? ViewStates.Visible : ViewStates.Gone;
                PatientCare.Visibility = patientCare && item.PatientCare != null ? ViewStates.Visible : ViewStates.Gone;
                // Null arguments pass the Version filter, so both lines are filled at once instead
                // of waiting for the next update.
                Update(null, null);
            }

            private void Follow(SpecialtyItem followed, bool on)
            {
                foreach (var part in new INotifyPropertyChanged[] { followed?.MedicalKnowledge, followed?.PatientCare })
                {
                    if (part == null)
                        continue;
                    // Removing before any add means that calling Follow twice with on set to true
                    // still leaves a single subscription.
                    part.PropertyChanged -= Update;
                    if (on)
                        part.PropertyChanged += Update;
                }
            }

            private void Update(object sender, PropertyChangedEventArgs e)
            {
                // An update tells of its end by its version.
                if (e != null && e.PropertyName != nameof(Core.Presentation.PassPeak.PatientCare.Version))
                    return;
                // For example, 42 gives "42%" and null gives "-".
                static string Percent(int? value) => value.HasValue ? $"{value}%" : "-";
                var context = ItemView.Context;
                if (item.MedicalKnowledge is { } knowledge)
                    MedicalKnowledge.Text = context.GetString(Resource.String.specialty_medical_knowledge, Percent(knowledge.TopicsProgress),
                        Percent(knowledge.QuestionsProgress), Percent(knowledge.EvidenceProgress), Percent(knowledge.CasesProgress), Percent(knowledge.VideosProgress));
                // The level prints with at most one decimal, so 3.0 shows as "3" and 2.5 as "2.5";
                // tasks show as completed/total, e.g. "3/5", whenever TaskProgress has a value.
                if (item.PatientCare is { } care)
                    PatientCare.Text = context.GetString(Resource.String.specialty_patient_care, care.AchievedLevel?.ToString("0.#") ?? "-",
                        Percent(care.SelfProgress), care.TaskProgress.HasValue ? $"{care.TasksCompleted}/{care.TasksTotal}" : "-");
            }

            public ImageView Icon { get; }

            public TextView Title { get; }
        }
    }
}
