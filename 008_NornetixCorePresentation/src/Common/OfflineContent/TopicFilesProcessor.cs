/*
 * Writes the files packed end to end in one stream to disk. An IProcessHelper supplies the count
 * and, for each file, its path, size and whether it is text. Once the files are saved, the helper
 * is asked to save the image info. Process stores the helper first because SaveFiles and
 * SaveImagesInfo read it from the field. Any exception that reaches Process is logged and reported
 * but not rethrown, so a failure there also skips the image info.
 */
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Common.OfflineContent.Models;
using System;
using System.IO;
using System.Text;

namespace Nornetix.Core.Presentation.Common.OfflineContent
{
    public class TopicFilesProcessor
    {
        private IProcessHelper processHelper;

        /// <summary>
        /// Resolved from the shared ObjectFactory when the processor is constructed.
        /// </summary>
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

        public TopicFilesProcessor()
        {
        }

        private void SetProcessHelper(IProcessHelper processHelper) {
            this.processHelper = processHelper;
        }

        public void Process(Stream packFileStream, IProcessHelper processHelper)
        {
            try
            {
                SetProcessHelper(processHelper);
                SaveFiles(packFileStream);
                SaveImagesInfo();
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
                ErrorWatcher.LogMessage($"TopicFilesProcessorSync:{nameof(Process)} Exception: {ex.Message}");
                ErrorWatcher.TrackError(ex);
            }
        }

        private void SaveImagesInfo()
        {
            this.processHelper.SaveImagesInfo();
        }

        private void SaveFiles(Stream filesStream)
        {
            // Files are read starting where the stream sits on entry, and each file begins at the
            // previous offset plus the previous size; e.g. start 100 with sizes 10 and 20 reads at
            // 100 and 110 and ends at 130.
            long position = filesStream.Position;
            for (int i = 0; i < this.processHelper.FilesCount; i++)
            {
                Models.FileInfo fileInfo = this.processHelper.GetFileToSave(i);
                byte[] array = new byte[fileInfo.Size];
                // Seeking to the computed offset on every pass means the stream must support
                // seeking.
                filesStream.Seek(position, SeekOrigin.Begin);
                filesStream.Read(array, 0, array.Length);
                SaveFile(fileInfo.Path, array, fileInfo.WithEncoding);
                position += fileInfo.Size;
            }
        }

        private void SaveFile(string path, byte[] content, bool withEncoding)
        {
            // Text files are decoded as UTF-8 and written through a UTF-8 writer; Encoding.UTF8
            // writes a byte order mark at the start of the new file.
            if (withEncoding)
            {
                using FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
                // An exception in this branch is not caught here, so it ends the loop in SaveFiles
                // and is handled by Process.
                using var writer = new StreamWriter(fileStream, Encoding.UTF8, 65536);
                string value = Encoding.UTF8.GetString(content);
                writer.Write(value);
            }
            else
            {
                // Binary files are written as raw bytes to the base stream, skipping the writer's
                // encoding; errors are caught here, so the remaining files are still saved.
                try
                {
                    using var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
                    using var writer = new StreamWriter(fileStream, Encoding.Default, 65536);
                    writer.BaseStream.Write(content);
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message);
                    ErrorWatcher.LogMessage($"{nameof(TopicFilesProcessor)}:{nameof(SaveFile)} Exception: {ex.Message}");
                    ErrorWatcher.TrackError(ex);
                }
            }
        }
    }
}
