/*
 * Maps a topics pack onto a flat, zero-based sequence of files, each topic followed by its images,
 * so a caller can walk indices 0 to FilesCount − 1 and ask where each one goes. GetFileToSave
 * turns an index into a target path, size and encoding flag, and for topic entries it creates the
 * topic folders as a side effect. SaveImagesInfo writes each topic's image list as JSON into that
 * topic's images folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nornetix.Core.BusinessLogic.OfflineContent;
using Nornetix.Core.Data.OfflineContent;
using Nornetix.Core.Presentation.Common.OfflineContent.Models;
using Newtonsoft.Json;

namespace Nornetix.Core.Presentation.Common.OfflineContent
{
	public class TopicsProcessHelper : IProcessHelper
	{
		/// <summary>
		/// This private type hides Models.FileInfo inside the class, which is why the public
		/// methods name the model type in full.
		/// </summary>
		private class FileInfo
		{
			public int Index { get; set; }
			public int TopicId { get; set; }
			public FileType Type { get; set; }
		}

		private class GenericFileInfo<T> : FileInfo
		{
			public T Data { get; set; }
		}

		private enum FileType
		{
			Topic = 0,
			Image = 1,
		}

		private readonly TopicsPackMetadata metadata;
		private readonly BaseOfflineContentDirectories offlineContentDirectories;
		private readonly List<FileInfo> filesMap = new List<FileInfo>();

		public TopicsProcessHelper(TopicsPackMetadata metadata, BaseOfflineContentDirectories offlineContentDirectories)
		{
			this.metadata = metadata;
			this.offlineContentDirectories = offlineContentDirectories;
			// Indices are handed out in metadata order: a topic with two images followed by a
			// topic with none gives 0, 1, 2 and 3, and FilesCount becomes 4.
			var fileNumber = 0;
			foreach (var metadataFile in metadata.FilesInfo)
			{
				this.filesMap.Add(new GenericFileInfo<TopicFileMetadata>
				{
					Index = fileNumber,
					TopicId = metadataFile.Id,
					Type = FileType.Topic,
					Data = metadataFile,
				});
				fileNumber++;
				foreach (var imageMetaData in metadataFile.ImagesInfo)
				{
					this.filesMap.Add(new GenericFileInfo<ImageMetaData>
					{
						Index = fileNumber,
						TopicId = metadataFile.Id,
						Type = FileType.Image,
						Data = imageMetaData,
					});
					fileNumber++;
				}
			}
		}

		public int FilesCount => this.filesMap.Count;

		public string GetFilePath(int topicId)
		{
			var folderName = $"Topic_{topicId}";
			var storagePath = Path.Combine(this.offlineContentDirectories.TopicsStorageDirectory, folderName);
			var imagesPath = Path.Combine(storagePath, this.offlineContentDirectories.ImagesDirectory);
			if (!Directory.Exists(storagePath))
			{
				Directory.CreateDirectory(storagePath);
			}
			if (!Directory.Exists(imagesPath))
			{
				Directory.CreateDirectory(imagesPath);
			}

			var fileName = folderName + ".html";
			return Path.Combine(storagePath, fileName);
		}

		public Models.FileInfo GetFileToSave(int index)
		{
			// First throws InvalidOperationException for an index outside the map.
			var fileInfo = this.filesMap.First(f => f.Index == index);
			switch (fileInfo.Type)
			{
				case FileType.Topic:
					// The cast holds because the constructor pairs each Type with the matching
					// generic Data.
					var topicFileInfo = (GenericFileInfo<TopicFileMetadata>)fileInfo;
					var topicFileMetadata = topicFileInfo.Data;
					return new Models.FileInfo
					{
						Path = this.GetFilePath(topicFileMetadata.Id),
						Size = topicFileMetadata.Size,
						WithEncoding = true,
					};
				case FileType.Image:
					var imageFileInfo = (GenericFileInfo<ImageMetaData>)fileInfo;
					var imageMetaData = imageFileInfo.Data;
					return new Models.FileInfo
					{
						Path = this.GetImagePath(fileInfo.TopicId, imageMetaData.Url),
						Size = imageMetaData.Size,
						WithEncoding = false,
					};
				default:
					return null;
			}
		}

		private string GetImagesFolderPath(int topicId)
		{
			var folderName = $"Topic_{topicId}";
			var storagePath = Path.Combine(this.offlineContentDirectories.TopicsStorageDirectory, folderName);
			return Path.Combine(storagePath, this.offlineContentDirectories.ImagesDirectory);
		}

		private string GetImagePath(int topicId, string url)
		{
			var imagesPath = GetImagesFolderPath(topicId);
			return Path.Combine(imagesPath, Path.GetFileName(url) ?? "");
		}

		public void SaveImagesInfo()
		{
			foreach (var metadataFile in this.metadata.FilesInfo)
			{
				var imagesFolderPath = GetImagesFolderPath(metadataFile.Id);
				var imagesInfoFile = Path.Combine(imagesFolderPath, this.offlineContentDirectories.ImagesInfoJson);
				// CreateText overwrites an existing file and needs the images folder to exist
				// already.
				using (var file = File.CreateText(imagesInfoFile))
				{
					var serializer = new JsonSerializer();
					serializer.Serialize(file, metadataFile.ImagesInfo);
				}
			}
		}
	}
}
