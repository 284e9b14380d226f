/*
 * States of an offline content manager, from waiting online through download, update, unpack and
 * deletion; WaitInOnline is first and is the default.
 */
namespace Nornetix.Core.Presentation.Common.OfflineContent.Models;

public enum OfflineContentManagerState
{
    WaitInOnline,
    Unpack,
    BeginDownload,
    BeginUpdate,
    ContentWillDelete,
    WaitInOffline,
    DownloadIsInProgress,
    ResumeIfNeed,
    WaitUnpack,
    WaitSaveTmpFile
}
