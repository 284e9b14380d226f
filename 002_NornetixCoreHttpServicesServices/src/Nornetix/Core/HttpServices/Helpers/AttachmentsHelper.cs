/*
 * Adds attachment files to a RestSharp request as numbered file parts, taking either a note's
 * attachments or a list of comment attachments. Both overloads drop entries without a file
 * reference and pass each file to AddAttachment, which opens it from its local path and splits it
 * into 64 KB pieces.
 */
using System.IO;
using System.Linq;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.Data.Comments;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Helpers;

public static class AttachmentsHelper
{
    public static void AddAttachmentFilesParameters(this IRestRequest request, INote<INoteAttachment> note)
    {
        var attachments = note.NoteAttachments.Where(att => !string.IsNullOrEmpty(att.FileName));

        foreach (var attachment in attachments)
        {
            AddAttachment(request, attachment.FileUrl, attachment.Name, attachment.FileName);
        }
    }

    public static void AddAttachmentFilesParameters(IRestRequest request, List<CommentAttachment> attachments)
    {
        var validAttachments = attachments.Where(att => !string.IsNullOrEmpty(att.AttachmentUrl));

        foreach (var attachment in validAttachments)
        {
            // The name and file name come from the path, so dir/scan.pdf gives scan and scan.pdf.
            AddAttachment(request, attachment.AttachmentUrl, Path.GetFileNameWithoutExtension(attachment.AttachmentUrl),
                Path.GetFileName(attachment.AttachmentUrl)); 
        }
    }

    private static void AddAttachment(IRestRequest request, string fileUrl, string name, string fileName)
    {
        using (var fileReader = new FileStream(fileUrl, FileMode.Open, FileAccess.Read))
        {
            const int chunkSize = 1024 * 64;
            // The chunk count rounds up: a 150000-byte file gives 2 full chunks and one of 18928
            // bytes, so 3 parts prefixed 0_, 1_ and 2_. An empty file adds no part.
            int chunksLength = (int)(fileReader.Length / chunkSize);

            if(fileReader.Length % chunkSize != 0)
                chunksLength++;

            for (int chunkIndex = 0; chunkIndex < chunksLength; chunkIndex++)
            {
                long offset = (long)chunkIndex * chunkSize;

                var buffer = new byte[Math.Min(fileReader.Length - offset, chunkSize)];
                fileReader.Read(buffer, 0, buffer.Length);

                using var fileWriter = new MemoryStream(buffer);
                request.AddFile(name.Insert(0, $"{chunkIndex}_"), fileWriter, fileName.Insert(0, $"{chunkIndex}_"));
            }
        }
    }
}
