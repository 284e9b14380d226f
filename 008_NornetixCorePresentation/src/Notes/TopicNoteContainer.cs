using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.BusinessLogic.Topics.Models;

namespace Nornetix.Core.Presentation.Notes
{
    public class TopicNoteContainer : NoteContainer
    {
        public TopicNoteContainer(INote<INoteAttachment> note) : base(note)
        {
        }

        /// <summary>
        /// -1 marks an attachment with no server id yet.
        /// </summary>
        public override INoteAttachment CreateAttachment()
        {
            return new TopicNoteFile(-1);
        }
    }
}
