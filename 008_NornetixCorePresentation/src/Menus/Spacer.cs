/*
 * Holds the height of an empty gap between menu entries.
 */
namespace Nornetix.Core.Presentation.Menus;

public class Spacer
{
    public int Height { get; init; }
}
