/*
 * Exposes notes and highlights as two separate lists of NoteContainer.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Notes
{
    public interface IHasNotesAndHighlights
    {
        List<NoteContainer> Notes { get; }
        List<NoteContainer> Highlights { get; }
    }
}
