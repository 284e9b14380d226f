/*
 * Pairs a TimeSpan value with a text label for it.
 */
namespace Nornetix.Core.Data.Cards;

public class CardInterval
{
	public TimeSpan Value { get; set; }
	public string Label { get; set; }
}
