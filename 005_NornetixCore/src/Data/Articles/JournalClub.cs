/*
 * Identifies a journal club by Guid, with its name and cover URL.
 */
namespace Nornetix.Core.Data.Articles;

public class JournalClub
{
	public Guid Id { get; set; }
	public string Name { get; set; }
	public string JournalCoverUrl { get; set; }
}
