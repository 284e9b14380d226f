/*
 * Holds five strings, one for each mastery level from 20 to 100 in steps of 20.
 */
namespace Nornetix.Core.Presentation.Cards;

public struct CardIntervals
{
    public string Mastery20 { get; set; }
    public string Mastery40 { get; set; }
    public string Mastery60 { get; set; }
    public string Mastery80 { get; set; }
    public string Mastery100 { get; set; }
}
