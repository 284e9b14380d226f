/*
 * Holds the title and URL of one image.
 */
namespace Nornetix.Core.Presentation.Topics
{
    public class ImageDescriptor
    {
        public string Title { get; set; }
        public string Url { get; set; }
    }
}
