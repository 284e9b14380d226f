/*
 * Path, size and encoding flag returned by GetFileToSave for one file.
 */
namespace Nornetix.Core.Presentation.Common.OfflineContent.Models
{
	public class FileInfo
	{
		public string Path { get; set; }
		public long Size { get; set; }
		public bool WithEncoding { get; set; }
	}
}
