/*
 * An external Vimeo video paired with its IsAgainst flag.
 */
namespace Nornetix.Core.Data.Cases.PostNewCase;

public record VimeoVideo
{
	public bool IsAgainst { get; set; }
	public ExternalVideoDetails Video { get; set; }
}
