/*
 * Represents one progress tile, such as questions, videos or skill tasks, as an observable object
 * whose progress, completion, counts and visibility come from a data-layer Item. Create builds an
 * item for a type and sets HasCompletion on the four medical-knowledge types. The static Update
 * then picks the fields that matter for the item's type and writes them through the property
 * setters, so bindings are notified. A private keepVisible flag overrides the NotExists rule on
 * every path that sets NotExists.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.PassPeak;
using System;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.PassPeak
{
    public class PassPeakItem : ObservableObject
    {
        /// <summary>
        /// New items start at zero progress, visible and shown as a percentage. MaxValue is 1, so
        /// the float progress path reads incoming values as fractions.
        /// </summary>
        public PassPeakItem(ItemType type)
        {
            maxvalue = 1;
            notExists = false;
            showAsPercent = true;
            PassPeakItemType = type;
            progress = 0;
        }
        
        public ItemType PassPeakItemType { get; }
        
        /// <summary>
        /// Create sets this for Question, Evidence, Case and Video, which are the types whose
        /// Update writes Completion.
        /// </summary>
        public bool HasCompletion { get; set; }
        public PassPeakItemAdditionalInfo PassPeakItemAdditionalInfo
        {
            get => _passPeakItemAdditionalInfo;
            set => SetAndRaiseIfChanged(ref _passPeakItemAdditionalInfo, value);
        }
        /// <summary>
        /// Holds the focus count and the full count from the additional info, for example (12, 40).
        /// Either part is 0 when the info or that count is missing.
        /// </summary>
        public (int Completion, int Total) Counts
        {
            get => counts;
            set => SetAndRaiseIfChanged(ref counts, value);
        }
        public int Progress
        {
            get => progress;
            set => SetAndRaiseIfChanged(ref progress, value);
        }
        public float MaxValue
        {
            get => maxvalue;
            set => SetAndRaiseIfChanged(ref maxvalue, value);
        }
        public bool ShowAsPercent
        {
            get => showAsPercent;
            set => SetAndRaiseIfChanged(ref showAsPercent, value);
        }
        public bool NotExists
        {
            get => notExists;
            set => SetAndRaiseIfChanged(ref notExists, value);
        }
        public int HighlightsCount
        {
            get => highlights;
            set => SetAndRaiseIfChanged(ref highlights, value);
        }
        public int NotesCount
        {
            get => notes;
            set => SetAndRaiseIfChanged(ref notes, value);
        }
        /// <summary>
        /// The localized label is chosen by type and computed on each read. FlashCard and any other
        /// unlisted type get an empty string.
        /// </summary>
        public string Title
        {
            get
            {
                return PassPeakItemType switch
                {
                    ItemType.Topic => Localizer.Localize("Topics"),
                    ItemType.Question => Localizer.Localize("Questions"),
                    ItemType.Evidence => Localizer.Localize("Evidence"),
                    ItemType.Case => Localizer.Localize("Cases"),
                    ItemType.Video => Localizer.Localize("Videos"),
                    ItemType.TaskList => Localizer.Localize("SkillTasks"),
                    ItemType.SelfMastery => Localizer.Localize("SelfMastery"),
                    ItemType.Assessment => Localizer.Localize("Assessment"),
                    ItemType.SkillsLog => Localizer.Localize("SkillLogs"),
                    _ => ""
                };
            }
        }
        public int Completion
        {
            get => completion;
            set => SetAndRaiseIfChanged(ref completion, value);
        }

        /// <summary>
        /// Setting this to true clears NotExists at once and stops later updates from setting it.
        /// Setting it to false leaves NotExists as it is until the next Update recomputes it.
        /// Passing the current value does nothing.
        /// </summary>
        public void KeepVisible(bool keep)
        {
            if (keepVisible != keep)
            {
                keepVisible = keep;

                if (keepVisible)
                    NotExists = false;
            }
        }

        public static PassPeakItem Create(ItemType i)
        {
            var item = new PassPeakItem(i);

            switch (i)
            {
                case ItemType.Question:
                case ItemType.Evidence:
                case ItemType.Case:
                case ItemType.Video:
                    item.HasCompletion = true;
                    break;
            }

            return item;
        }

        /// <summary>
        /// Expects value to be non-null. The medical types also read value.MedicalKnowledge, and
        /// the patient-care types read value.PatientCare, without null checks. Types not listed
        /// fall through, and in every case the additional info is copied onto the item at the end.
        /// </summary>
        public static void Update(PassPeakItem item, Item value)
        {
            // When additional info exists, visibility of the four medical types follows the full
            // count rather than whether progress is null.
            var hasAdditional = value.PassPeakItemAdditionalInfo != null;
            switch (item.PassPeakItemType)
            {
                case ItemType.Topic:
                    SetProgressForItem(item, value.MedicalKnowledge.TopicsProgess); 
                    break;
                // Questions, evidence, cases and videos share one pattern: normalized completion,
                // then focus and full counts, then progress.
                case ItemType.Question:
                    item.Completion = NormalizeCompletion(value.MedicalKnowledge.QuestionsCompletion, value.PassPeakItemAdditionalInfo?.QuestionsFocusCount);
                    item.Counts = (value.PassPeakItemAdditionalInfo?.QuestionsFocusCount ?? 0, value.PassPeakItemAdditionalInfo?.QuestionsAllCount ?? 0);

                    if (hasAdditional)
                        SetProgressForItem(item, value.MedicalKnowledge.QuestionsProgress, value.PassPeakItemAdditionalInfo.QuestionsAllCount);
                    else 
                        SetProgressForItem(item, value.MedicalKnowledge.QuestionsProgress);
                    break;
                case ItemType.Evidence:
                    item.Completion = NormalizeCompletion(value.MedicalKnowledge.EvidenceCompletion, value.PassPeakItemAdditionalInfo?.EvidencesFocusCount);
                    item.Counts = (value.PassPeakItemAdditionalInfo?.EvidencesFocusCount ?? 0, value.PassPeakItemAdditionalInfo?.EvidencesAllCount ?? 0);

                    if (hasAdditional)
                        SetProgressForItem(item, value.MedicalKnowledge.EvidenceProgress, value.PassPeakItemAdditionalInfo.EvidencesAllCount);
                    else 
                        SetProgressForItem(item, value.MedicalKnowledge.EvidenceProgress);
                    break;
                case ItemType.Case:
                    item.Completion = NormalizeCompletion(value.MedicalKnowledge.CasesCompletion, value.PassPeakItemAdditionalInfo?.CasesFocusCount);
                    item.Counts = (value.PassPeakItemAdditionalInfo?.CasesFocusCount ?? 0, value.PassPeakItemAdditionalInfo?.CasesAllCount ?? 0);
                    
                    if (hasAdditional)
                        SetProgressForItem(item, value.MedicalKnowledge.CasesProgress, value.PassPeakItemAdditionalInfo.CasesAllCount);
                    else 
                        SetProgressForItem(item, value.MedicalKnowledge.CasesProgress);
                    break;
                case ItemType.Video:
                    item.Completion = NormalizeCompletion(value.MedicalKnowledge.VideosCompletion, value.PassPeakItemAdditionalInfo?.VideosFocusCount);
                    item.Counts = (value.PassPeakItemAdditionalInfo?.VideosFocusCount ?? 0, value.PassPeakItemAdditionalInfo?.VideosAllCount ?? 0);
                    
                    if (hasAdditional)
                        SetProgressForItem(item, value.MedicalKnowledge.VideosProgress, value.PassPeakItemAdditionalInfo.VideosAllCount);
                    else 
                        SetProgressForItem(item, value.MedicalKnowledge.VideosProgress);
                    break;
                // For this tile the highlights and notes counters carry the completed and total
                // task counts.
                case ItemType.TaskList:
                    SetProgressForItem(item, value.PatientCare.TaskProgress.GetProgress());
                    item.HighlightsCount = value.PatientCare.TaskProgress.Completed; 
                    item.NotesCount = value.PatientCare.TaskProgress.Total;
                    break;
                case ItemType.SelfMastery:
                    SetProgressForItem(item, value.PatientCare.SelfProgress);
                    break;
                case ItemType.Assessment:
                    SetProgressForItem(item, value.PatientCare.AchievedLevel);
                    break;
                case ItemType.SkillsLog:
                    // The item is marked missing when no skill log exists, unless it is kept
                    // visible. Progress is taken directly rather than through SetProgressForItem,
                    // so a missing value shows as 0.
                    item.NotExists = !item.keepVisible && !(value.PassPeakItemAdditionalInfo?.SkillLog != null);
                    item.Progress = value.PassPeakItemAdditionalInfo?.SkillLogProgress ?? 0;
                    break;
                // Flash cards only get counts, and their progress, completion and NotExists keep
                // their previous values.
                case ItemType.FlashCard:
                    item.Counts = (value.PassPeakItemAdditionalInfo?.FlashCardsFocusCount ?? 0, value.PassPeakItemAdditionalInfo?.FlashCardsAllCount ?? 0);
                    break;
            };

            // Assigned through the setter so bindings see the new info. It is null when the source
            // has none.
            item.PassPeakItemAdditionalInfo = value.PassPeakItemAdditionalInfo;
        }

        /// <summary>
        /// Integer progress is used as given. A null value shows 0 and marks the item as not
        /// existing, unless it is kept visible.
        /// </summary>
        private static void SetProgressForItem(PassPeakItem item, int? value)
        {
            item.Progress = value ?? 0;
            item.NotExists = !item.keepVisible && value == null;
        }
        /// <summary>
        /// Scales a fraction to a whole percentage of MaxValue. With MaxValue 1, 0.426 gives
        /// round(42.6) = 43; with MaxValue 4, a value of 2 gives 50. Null gives 0 and marks the
        /// item missing unless it is kept visible.
        /// </summary>
        private static void SetProgressForItem(PassPeakItem item, float? value)
        {
            item.Progress = (int)Math.Round(100 * (value ?? 0) / item.MaxValue);
            item.NotExists = !item.keepVisible && value == null;
        }

        /// <summary>
        /// Existence depends only on the full count, so an area with allCount 0 is treated as
        /// missing even when progress is present.
        /// </summary>
        private static void SetProgressForItem(PassPeakItem item, int? value, int allCount)
        {
            item.Progress = value ?? 0;
            item.NotExists = !item.keepVisible && allCount == 0;
        }

        /// <summary>
        /// A missing completion becomes 0, and a result of 0 becomes 100 when the focus count is
        /// also zero or missing. Examples: (null, null) gives 100, (0, 5) gives 0, and (30, 0)
        /// gives 30.
        /// </summary>
        private static int NormalizeCompletion(int? completion, int? count)
        {
            completion ??= 0;
            completion = completion == 0 && (count ?? 0) == 0 
                ? 100 
                : completion;
            return completion.Value;
        }

        /// <summary>
        /// keepVisible has no public getter and changes only through KeepVisible.
        /// </summary>
        private int notes;
        private int highlights;
        private float maxvalue;
        private bool showAsPercent;
        private bool notExists;
        private int progress;
        private int completion;
        private (int Completion, int Total) counts;
        private bool keepVisible;
        /// <summary>
        /// Starts as an empty info object, so the property stays non-null until an Update copies a
        /// null from the source.
        /// </summary>
        private PassPeakItemAdditionalInfo _passPeakItemAdditionalInfo = new PassPeakItemAdditionalInfo();
    }
}
