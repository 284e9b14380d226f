/*
 * Carries one question: a reference string and a nullable integer identifier, tag and progress
 * state, auto-update settings, the body, a nullable answer, discussion text, illustrations and
 * videos, an answer distribution, topic and specialty links, and notes. Every member is a plain
 * settable property with no defaults, so any member that is never assigned stays null or zero.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Qbank;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    public class QuestionContract
    {
        public string QuestionReference { get; set; }

        public int? Identifier { get; set; }

        public bool IsTagged { get; set; }

        public int Progress { get; set; }

        public bool AutoUpdateProgress { get; set; }

        public AutoUpdateProgressConfig AutoUpdateProgressConfig { get; set; }

        public QuestionBodyContract Body { get; set; }

        public int? Answer { get; set; }

        public string Discussion { get; set; }

        /// <summary>
        /// This member is marked obsolete, and ReferencesCount is set separately rather than
        /// computed from this sequence.
        /// </summary>
        [Obsolete]
        public IEnumerable<ReferenceItemContract> References { get; set; }

        public int ReferencesCount { get; set; }

        public IEnumerable<QuestionImageContract> Illustrations { get; set; }

        public IEnumerable<QuestionVideoContract> Videos { get; set; }

        public AnswersDistributionContract AnswersDistribution { get; set; }

        public ObjectLink Topic { get; set; }

        public ObjectLink Speciality { get; set; }

        public List<QuestionNoteContract> QuestionNotes { get; set; }
    }
}
