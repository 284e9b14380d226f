/*
 * Wraps a question under an integer Identifier, with nullable complexity and importance level ids
 * and a scope flag. It has Question and Error slots side by side, and nothing stops both being
 * set.
 */
using Nornetix.Core.DataContracts.Common;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    public class LinkedQuestionContract
    {
        public int Identifier { get; set; }

        public int? ComplexityLevelId { get; set; }

        public int? ImportanceLevelId { get; set; }

        public bool InScope { get; set; }

        public QuestionContract Question { get; set; }

        public ErrorContract Error { get; set; }
    }
}
