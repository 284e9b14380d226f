/*
 * Holds the listing, EFootprint and breakdown URLs for a set of articles.
 */
namespace Nornetix.Core.Data.Articles;

public class ArticleSet
{
	public Uri ListingUrl { get; set; }
	public Uri EFootprintUrl { get; set; }
	public Uri BreakdownUrl { get; set; }
}
