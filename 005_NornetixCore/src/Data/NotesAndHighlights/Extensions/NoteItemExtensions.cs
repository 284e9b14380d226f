/*
 * Copies a note or highlight into a new NoteItem, field by field, so a caller can change the
 * copy's scalar values without touching the original.
 */
namespace Nornetix.Core.Data.NotesAndHighlights.Extensions
{
    public static class NoteItemExtensions
    {
        public static NoteItem Clone(this NoteItem item)
        {
            // NoteFileItems is assigned by reference, so the copy and the original share one list
            // and its NoteFileItem objects; a null item throws NullReferenceException on the first
            // property read.
            return new NoteItem()
            {
                    NoteId = item.NoteId,
                    SpecialtyId = item.SpecialtyId,
                    SubSpecialtyId = item.SubSpecialtyId,
                    SubSpecialtyName = item.SubSpecialtyName,
                    IsNote = item.IsNote,
                    IsHighlight = item.IsHighlight,
                    NoteType = item.NoteType,
                    Number = item.Number,
                    HighlightNumber = item.HighlightNumber,
                    ActionDate = item.ActionDate,
                    Text = item.Text,
                    TopicId = item.TopicId,
                    PostId = item.PostId,
                    EvidencePmid = item.EvidencePmid,
                    TestQuestionId = item.TestQuestionId,
                    HighlightText = item.HighlightText,
                    NoteFileItems = item.NoteFileItems,
                    ReinforceCounter = item.ReinforceCounter,
                    TopicTitle = item.TopicTitle,
            };
        }
    }
}
