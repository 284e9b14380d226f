/*
 * A bare count-and-total pair; no ratio is computed here.
 */
namespace Nornetix.Core.BusinessLogic.Polls
{
    public class Fraction
    {
        public int Count { get; set; }

        public int Total { get; set; }
    }
}
