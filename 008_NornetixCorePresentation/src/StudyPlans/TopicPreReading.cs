/*
 * Presents one topic's pre-reading: identity, authors, specialty, open and author actions, and two
 * observable activity blocks for flash cards and questions. `Update` picks this topic's progress
 * entries out of session progress and pushes them into both blocks. Each block recomputes its
 * percentage, mastery and count, and shows its take button only while activities remain.
 */
using System;
using System.Linq;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.StudyPlans;
using Microsoft.Toolkit.Mvvm.ComponentModel;

#pragma warning disable CS8618

namespace Nornetix.Core.Presentation.StudyPlans
{
    public class TopicPreReading
    {
        public string? Id { get; init; }

        public string? Title { get; init; }

        public UserBrief[]? Authors { get; init; }

        public ObjectLink? Specialty { get; init; }

        public ContentActivity Cards { get; init; }

        public ContentActivity Questions { get; init; }

        public Action? Open { get; init; }

        public Action<string>? ViewAuthor { get; init; }

        /// <summary>
        /// Finds the first entry whose content is this topic and whose activity is flash cards, and
        /// likewise for questions. Ids are compared as strings against `Id`. A null `data` gives
        /// null for both.
        /// </summary>
        public void Update(SessionProgress? data)
        {
            var id = Id;
            var cards = data?.ContentItemsProgress.FirstOrDefault(
                x => x.ContentType == ItemType.Topic &&
                     x.ContentId.ToString() == id &&
                     x.ContentActivityType == ItemType.FlashCard);
            var questions = data?.ContentItemsProgress.FirstOrDefault(
                x => x.ContentType == ItemType.Topic &&
                     x.ContentId.ToString() == id &&
                     x.ContentActivityType == ItemType.Question);

            Update(cards, questions);
        }

        public void Update(SessionContentItemProgress? cards, SessionContentItemProgress? questions)
        {
            // A missing entry is replaced by a new, default progress object, so the block is
            // overwritten rather than keeping stale values. A null block is skipped.
            Cards?.Update(cards ?? new SessionContentItemProgress());
            Questions?.Update(questions ?? new SessionContentItemProgress());
        }

        public class ContentActivity : ObservableObject
        {
            private int percentComplete;
            private int mastery;
            private Count count;

            public string Type { get; init; }

            public int PercentComplete
            {
                get => percentComplete;
                set => SetAndRaiseIfChanged(ref percentComplete, value);
            }

            public int Mastery
            {
                get => mastery;
                set => SetAndRaiseIfChanged(ref mastery, value);
            }

            public Count Count
            {
                get => count;
                set => SetAndRaiseIfChanged(ref count, value);
            }

            public Button? TakeButton { get; init; }

            /// <summary>
            /// With 3 of 10 activities completed, `Count` becomes (3, 10) and the take button is
            /// shown. At 10 of 10 it is hidden.
            /// </summary>
            public void Update(SessionContentItemProgress progress)
            {
                PercentComplete = progress.ContentActivitiesPercent;
                Mastery = progress.ContentSelfProgressValue;
                Count = new Count(progress.ContentActivitiesCompleted, progress.ContentActivitiesCount);

                if (TakeButton != null)
                {
                    TakeButton.Visible = progress.ContentActivitiesCount > progress.ContentActivitiesCompleted;
                }
            }
        }

        /// <summary>
        /// A record struct compares by value, so two counts with the same numbers are equal.
        /// </summary>
        public record struct Count(int Completed, int Total);

        /// <summary>
        /// Action button whose visibility is observable and changes as progress updates arrive.
        /// </summary>
        public class Button : ObservableObject
        {
            private bool visible;

            public string? Title { get; init; }

            public Action? Click { get; init; }

            public bool Visible
            {
                get => visible;
                set => SetAndRaiseIfChanged(ref visible, value);
            }
        }
    }
}
