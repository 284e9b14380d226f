/*
 * Holds progress for topics, questions, evidence, cases and videos as nullable values that notify
 * bindings when they change. Update fills them from the data-layer record of the same name.
 */
using Nornetix.Core.Data.PassPeak;
using System;

namespace Nornetix.Core.Presentation.PassPeak
{
    public class MedicalKnowledge : ObservableObject
    {
        private int? _topicsProgress;
        private int? _questionsProgress;
        private int? _evidenceProgress;
        private int? _casesProgress;
        private int? _videosProgress;
        /// <summary>
        /// Raised on every Update, even when no progress value changed, so bindings that watch it
        /// see each refresh.
        /// </summary>
        private int _version;

        public int? TopicsProgress
        {
            get => _topicsProgress;
            internal set => SetAndRaiseIfChanged(ref _topicsProgress, value);
        }

        public int? QuestionsProgress
        {
            get => _questionsProgress;
            internal set => SetAndRaiseIfChanged(ref _questionsProgress, value);
        }

        public int? EvidenceProgress
        {
            get => _evidenceProgress;
            internal set => SetAndRaiseIfChanged(ref _evidenceProgress, value);
        }

        public int? CasesProgress
        {
            get => _casesProgress;
            internal set => SetAndRaiseIfChanged(ref _casesProgress, value);
        }

        public int? VideosProgress
        {
            get => _videosProgress;
            internal set => SetAndRaiseIfChanged(ref _videosProgress, value);
        }

        public int Version
        {
            get => _version;
            internal set => SetAndRaiseIfChanged(ref _version, value);
        }

        /// <summary>
        /// A null record sets all five progress values to null rather than keeping the old ones,
        /// and Version still increases.
        /// </summary>
        internal void Update(Data.PassPeak.MedicalKnowledge data)
        {
            TopicsProgress = data?.TopicsProgess;
            QuestionsProgress = data?.QuestionsProgress;
            EvidenceProgress = data?.EvidenceProgress;
            CasesProgress = data?.CasesProgress;
            VideosProgress = data?.VideosProgress;
            Version++;
        }
    }
}
