/*
 * Describes one topic of a study-plan day: its link, authors, sponsors and question count, plus
 * two observable progress values that raise change notifications when set.
 */
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting.Extensions;
using Microsoft.Toolkit.Mvvm.ComponentModel;

#pragma warning disable CS8618, CS1591

namespace Nornetix.Core.Presentation.StudyPlans
{
    public class DayTopic : ObservableObject
    {
        private int _topicProgress;
        /// <summary>
        /// Nullable, unlike the topic progress.
        /// </summary>
        private int? questionsProgress;

        public ObjectLink Topic { get; set; }

        public ObjectLink[] Authors { get; set; }

        public ObjectLink[] Sponsors { get; set; }

        public int QuestionsCount { get; set; }

        public int TopicProgress
        {
            get => _topicProgress;
            set => SetAndRaiseIfChanged(ref _topicProgress, value);
        }

        public int? QuestionsProgress
        {
            get => questionsProgress;
            set => SetAndRaiseIfChanged(ref questionsProgress, value);
        }

        /// <summary>
        /// Yields authors first, then sponsors. Both arrays pass through `SelfOrEmpty` before they
        /// are concatenated.
        /// </summary>
        public IEnumerable<ObjectLink> EnumerateAuthorsAndSponsors() =>
            Authors.SelfOrEmpty().Concat(Sponsors.SelfOrEmpty());
    }
}
