using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.Models;

namespace Nornetix.Core.Presentation.Notes
{
    public class QuestionNoteContainer : NoteContainer
    {
        public QuestionNoteContainer(INote<INoteAttachment> note) : base(note)
        {
        }

        /// <summary>
        /// -1 marks an attachment with no server id yet.
        /// </summary>
        public override INoteAttachment CreateAttachment()
        {
            return new QuestionNoteFile(-1);
        }
    }
}
