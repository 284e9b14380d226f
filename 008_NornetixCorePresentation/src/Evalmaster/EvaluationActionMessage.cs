using System;

namespace Nornetix.Core.Presentation.Evalmaster
{
    /// <summary>
    /// What was done to a monthly evaluation: declined, submitted, or saved as a draft on Date.
    /// </summary>
    public class EvaluationActionMessage
    {
        public string EvaluationId { get; set; }
        public bool Decline { get; set; }
        public bool Submit { get; set; }
        public bool Save { get; set; }
        public DateTime? Date { get; set; }
    }
}
