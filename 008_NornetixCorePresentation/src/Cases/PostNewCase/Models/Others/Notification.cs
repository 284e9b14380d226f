/*
 * Pairs a sender object with an item, and both can be set after construction.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;

public class Notification<TObj, TItem>
{
    public Notification(TObj self, TItem item)
    {
        Self = self;
        Item = item;
    }

    public TObj Self { get; set; }
    public TItem Item { get; set; }
}
