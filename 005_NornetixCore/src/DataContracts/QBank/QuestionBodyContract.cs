/*
 * Holds a question's text, videos, images and answer options, plus an ErrorStatus string. The
 * sequences are stored as given, so a lazy one runs again each time it is enumerated.
 */
using System.Collections.Generic;

// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    public class QuestionBodyContract
    {
        public string QuestionText { get; set; }

        public IEnumerable<QuestionVideoContract> Videos { get; set; }

        public IEnumerable<QuestionImageContract> Images { get; set; }

        public IEnumerable<AnswerOptionContract> AnswerOptions { get; set; }

        public string ErrorStatus { get; set; }
    }
}
