/*
 * Immutable pair of total and done counts. `Due` is derived: Total 10 and Done 4 gives Due 6.
 */
#pragma warning disable CS1591

namespace Nornetix.Core.Presentation.StudyPlans
{
    public struct Counts
    {
        public Counts(int total, int done)
        {
            Total = total;
            Done = done;
        }

        public int Total { get; }

        public int Done { get; }

        public int Due => Total - Done;
    }
}
