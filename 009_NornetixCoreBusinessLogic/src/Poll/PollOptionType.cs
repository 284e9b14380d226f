namespace Nornetix.Core.BusinessLogic.Poll
{
    /// <summary>
    /// Stored as an int; keep 0 and 1 fixed.
    /// </summary>
    public enum PollOptionType : int
    {
        Option = 0,
        Range = 1
    }
}
