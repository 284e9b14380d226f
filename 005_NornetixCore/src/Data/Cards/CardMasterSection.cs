/*
 * A section with an int id, a title and a color string.
 */
namespace Nornetix.Core.Data.Cards;

public class CardMasterSection
{
	public int Id { get; set; }
	public string Title { get; set; }
	public string Color { get; set; }
}
