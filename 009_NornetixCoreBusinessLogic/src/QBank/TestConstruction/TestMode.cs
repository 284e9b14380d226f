namespace Nornetix.Core.BusinessLogic.QBank.TestConstruction
{
    /// <summary>
    /// Values 0 to 3 must match the server's.
    /// </summary>
    public enum TestMode : int
    {
        Practice = 0,

        Learning = 1,

        Testing = 2,

        SAE = 3
    }
}
