/*
 * Records one image's URL, size and whether it is the primary image.
 */
namespace Nornetix.Core.Data.OfflineContent
{
    public class ImageMetaData
    {
        public string Url { get; set; }
        public int Size { get; set; }
        public bool IsPrimary { get; set; }
    }
}
