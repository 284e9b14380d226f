/*
 * Has a single loading state with the value 1; zero is left unnamed.
 */
namespace Nornetix.Core.BusinessLogic.OfflineContent.Enums
{
    public enum OfflineContentLoadingType : int
    {
        LoadingComplete = 1
    }
}
