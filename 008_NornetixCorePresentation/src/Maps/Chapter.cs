/*
 * A chapter node of the map tree: it holds its items in insertion order, reports expansion changes
 * through OnToggle, and can roll its items' progress up into its own summaries. Refresh feeds
 * every item's MedicalKnowledge and PatientCare into an Aggregation. It then copies the results
 * onto whichever of the chapter's summaries exist.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Presentation.PassPeak;

namespace Nornetix.Core.Presentation.Maps;

public class Chapter : ObservableObject
{
        private bool _expanded;

        public int SectionIndex { get; internal set; }

        public int ChapterIndex { get; internal set; }

        public string Title { get; internal set; }

        public IReadOnlyList<Item> Items => _items;

        public Item this[int index] => Items[index];

        public bool Expanded
        {
            get => _expanded;
            set
            {
                // OnToggle fires only when the value really changes, so setting Expanded to its
                // current value does not notify the owner.
                if (SetAndRaiseIfChanged(ref _expanded, value))
                {
                    OnToggle?.Invoke(this);
                }
            }
        }

        public bool HasMedicalKnowledge => MedicalKnowledge != null;

        public MedicalKnowledge MedicalKnowledge { get; internal set; }

        public bool HasPatientCare => PatientCare != null;

        public PatientCare PatientCare { get;internal set; }

        internal Action<Chapter> OnToggle { get; set; }

        /// <summary>
        /// Skipped entirely when the chapter has neither summary. Items lacking a summary add
        /// nothing, so averages cover only the items that report that field.
        /// </summary>
        internal void Refresh()
        {
            if (MedicalKnowledge != null || PatientCare != null)
            {
                var aggregation = new Aggregation();
                foreach (var item in Items)
                {
                    if (item.MedicalKnowledge != null)
                    {
                        aggregation.Add(item.MedicalKnowledge);
                    }

                    if (item.PatientCare != null)
                    {
                        aggregation.Add(item.PatientCare);
                    }
                }


                if (MedicalKnowledge != null)
                {
                    MedicalKnowledge.TopicsProgress = aggregation.TopicsProgress;
                    MedicalKnowledge.QuestionsProgress = aggregation.QuestionsProgress;
                    MedicalKnowledge.EvidenceProgress = aggregation.EvidenceProgress;
                    MedicalKnowledge.CasesProgress = aggregation.CasesProgress;
                    MedicalKnowledge.VideosProgress = aggregation.VideosProgress;
                }

                if (PatientCare != null)
                {
                    // Uses the summed counts; items with 2 of 5 and 3 of 4 tasks give 5 of 9.
                    PatientCare.SetTaskProgress(aggregation.TasksCompleted, aggregation.TasksTotal);
                    PatientCare.SelfProgress = aggregation.SelfProgress;
                    PatientCare.AchievedLevel = aggregation.AchievedLevel;
                }
            }
        }

        /// <summary>
        /// Indexes are not set here; Map.AddItem assigns them before calling this.
        /// </summary>
        public void AddItem(Item item)
        {
            _items.Add(item);
        }

        private readonly List<Item> _items = new();
}
