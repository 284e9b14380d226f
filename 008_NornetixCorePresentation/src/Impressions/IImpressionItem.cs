/*
 * An item tracked for impressions that reports whether it is visible and supplies its data.
 */
namespace Nornetix.Core.Presentation.Impressions
{
    public interface IImpressionItem
    {
        bool IsVisible();
        object GetData();
    }
}
