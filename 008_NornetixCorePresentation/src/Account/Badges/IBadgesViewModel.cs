/*
 * Read-only badge item sequence shared by the real and sample badge models.
 */
namespace Nornetix.Core.Presentation.Account.Badges
{
    public interface IBadgesViewModel
    {
        IEnumerable<BadgeViewModel> Items { get; }
    }
}
