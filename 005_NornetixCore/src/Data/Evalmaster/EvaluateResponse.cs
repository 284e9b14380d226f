/*
 * Reports whether a result is a draft, plus an optional date.
 */
using System;

namespace Nornetix.Core.Data.Evalmaster
{
    public class EvaluateResponse
    {
        public bool IsDraft { get; set; }
        public DateTime? Date { get; set; }
    }
}
