/*
 * Pairs an image id with a title and a url.
 */
namespace Nornetix.Core.Data.Common
{
	public class LinkedImage
	{

		public string ImageId { get; set; }

		public string Title { get; set; }

		public string Url { get; set; }
	}
}
