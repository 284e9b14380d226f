/*
 * Reports a file count, returns the file info at an index and saves image info.
 */
using Nornetix.Core.Presentation.Common.OfflineContent.Models;

namespace Nornetix.Core.Presentation.Common.OfflineContent;

public interface IProcessHelper
{
    int FilesCount { get; }

    Models.FileInfo GetFileToSave(int index);
    
    void SaveImagesInfo();
}
