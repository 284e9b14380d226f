namespace Nornetix.UI.Droid.Adapters
{
    /// <summary>
    /// A pager adapter that repeats its RealCount real pages across Count positions (LoopViewPager).
    /// </summary>
    public interface ILoopViewPagerAdapter
    {
        int Count { get; }

        int RealCount { get; }
    }
}
