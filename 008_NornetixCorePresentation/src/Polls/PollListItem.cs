/*
 * Row data for the poll list; Date holds already-formatted text.
 */
namespace Nornetix.Core.Presentation.Polls;

public class PollListItem
{
    public string Id { get; init; }
    public string Identifier { get; init; }
    public string Date { get; init; }
    public string Question { get; init; }
}
