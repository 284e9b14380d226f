/*
 * Supplies target paths and sizes for a pack's shared resource files, indexed by position in
 * ResourcesFilesInfo, whose entries pair a source name with a size. Each source name is sorted
 * into a resource subfolder by substring match and keeps only its file name, and every GetFilePath
 * call first ensures all five subfolders exist.
 */
using System.Linq;
using System.IO;
using Nornetix.Core.BusinessLogic.OfflineContent;
using Nornetix.Core.Data.OfflineContent;
using Nornetix.Core.Presentation.Common.OfflineContent.Models;

namespace Nornetix.Core.Presentation.Common.OfflineContent
{
	public class TopicsResourcesProcessHelper : IProcessHelper
	{
		private const string uxfonts = "ux-fonts";
		private const string uximages = "ux-images";
		private const string uxsvg = "ux-svg";
		private const string images = "images";
		private const string imagescme = "images/cme";
		private const string nativeimages = "native/images";

		private readonly TopicsPackMetadata metadata;
		private readonly BaseOfflineContentDirectories offlineContentDirectories;

		public TopicsResourcesProcessHelper(TopicsPackMetadata metadata, BaseOfflineContentDirectories offlineContentDirectories)
		{
			this.metadata = metadata;
			this.offlineContentDirectories = offlineContentDirectories;
		}

		public int FilesCount => this.metadata.ResourcesFilesInfo.Count;

		public string GetFilePath(int index)
		{
			// The folders are ensured on every call, whatever category the entry falls into;
			// CreateDirectory also builds missing parents.
			var imagesPath = Path.Combine(offlineContentDirectories.ResourcesDirectory, images);
			var fontsPath = Path.Combine(offlineContentDirectories.ResourcesDirectory, uxfonts);
			var uxImagesPath = Path.Combine(offlineContentDirectories.ResourcesDirectory, uximages);
			var uxSvgPath = Path.Combine(offlineContentDirectories.ResourcesDirectory, uxsvg);
			var imagescmePath = Path.Combine(offlineContentDirectories.ResourcesDirectory, imagescme);
			if (!Directory.Exists(imagesPath))
			{
				Directory.CreateDirectory(imagesPath);
			}
			if (!Directory.Exists(fontsPath))
			{
				Directory.CreateDirectory(fontsPath);
			}
			if (!Directory.Exists(uxImagesPath))
			{
				Directory.CreateDirectory(uxImagesPath);
			}
			if (!Directory.Exists(uxSvgPath))
			{
				Directory.CreateDirectory(uxSvgPath);
			}
			if (!Directory.Exists(imagescmePath))
			{
				Directory.CreateDirectory(imagescmePath);
			}

			// Checks run in order and the first match wins: a name containing native/images goes
			// to images, one containing ux-fonts, ux-images, ux-svg or images/cme goes to the
			// folder of that name, and anything else lands directly in ResourcesDirectory. For
			// example assets/ux-fonts/a.woff becomes ResourcesDirectory/ux-fonts/a.woff.
			var resourceFileName = this.metadata.ResourcesFilesInfo.ElementAt(index).Key;
			if (resourceFileName.IndexOf(nativeimages) != -1)
			{
				return Path.Combine(imagesPath, Path.GetFileName(this.metadata.ResourcesFilesInfo.ElementAt(index).Key) ?? "");
			}
			if (resourceFileName.IndexOf(uxfonts) != -1)
			{
				return Path.Combine(fontsPath, Path.GetFileName(this.metadata.ResourcesFilesInfo.ElementAt(index).Key) ?? "");
			}
			if (resourceFileName.IndexOf(uximages) != -1)
			{
				return Path.Combine(uxImagesPath, Path.GetFileName(this.metadata.ResourcesFilesInfo.ElementAt(index).Key) ?? "");
			}
			if (resourceFileName.IndexOf(uxsvg) != -1)
			{
				return Path.Combine(uxSvgPath, Path.GetFileName(this.metadata.ResourcesFilesInfo.ElementAt(index).Key) ?? "");
			}
			if (resourceFileName.IndexOf(imagescme) != -1)
			{
				return Path.Combine(imagescmePath, Path.GetFileName(this.metadata.ResourcesFilesInfo.ElementAt(index).Key) ?? "");
			}
			return Path.Combine(this.offlineContentDirectories.ResourcesDirectory, Path.GetFileName(this.metadata.ResourcesFilesInfo.ElementAt(index).Key) ?? "");
		}

		public long GetFileSize(int index)
		{
			// The size is the Value half of the same positional entry used for the path.
			return this.metadata.ResourcesFilesInfo.ElementAt(index).Value;
		}

		public Models.FileInfo GetFileToSave(int index)
		{
			return new Models.FileInfo
			{
				Path = this.GetFilePath(index),
				Size = this.GetFileSize(index),
				WithEncoding = index < 7,
			};
		}

		public void SaveImagesInfo()
		{
		}
	}
}
