/*
 * Wraps another IFile and forwards UploadInto to it, logging a debug line before and after the
 * upload and an error line when the upload fails.
 */
using System;
using System.Threading.Tasks;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public class FileLogger : IFile
{
    private readonly IFile file;
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public FileLogger(IFile file)
    {
        this.file = file;
    }

    public async Task UploadInto(IResourceReference resourceReference)
    {
        this.logger.Debug($"Start uploading {file} into {resourceReference}.");

        try
        {
            await file.UploadInto(resourceReference);
            this.logger.Debug($"Uploaded {file} into {resourceReference}.");
        }
        catch (Exception e)
        {
            this.logger.Error($"Cannot upload {file}", e);
            // The bare throw rethrows the same exception with its stack trace after it has been
            // logged.
            throw;
        }
    }
}
