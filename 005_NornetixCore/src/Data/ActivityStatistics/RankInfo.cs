/*
 * Holds a rank with a total ranks count, and a previous rank with its own total count, as four
 * plain integers that are read and written with no checks.
 */
namespace Nornetix.Core.Data.ActivityStatistics
{
    /// <summary>
    /// This is a record, so two instances with the same four field values compare equal.
    /// </summary>
    public record RankInfo
    {
        private  int _rank ;
        private  int _totalRanksCount ;
        private  int _previousRank ;
        private  int _totalCountForPreviousRank ;

        public int Rank
        {
            get => _rank;
            set => _rank = value;
        }

        public int TotalRanksCount
        {
            get => _totalRanksCount;
            set => _totalRanksCount = value;
        }

        public int PreviousRank
        {
            get => _previousRank;
            set => _previousRank = value;
        }

        public int TotalCountForPreviousRank
        {
            get => _totalCountForPreviousRank;
            set => _totalCountForPreviousRank = value;
        }
    }
}
