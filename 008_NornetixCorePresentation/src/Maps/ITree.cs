/*
 * Three-level read-only tree navigated from the top down: the sections, then a section's chapters,
 * then a chapter's items.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Maps
{
    public interface ITree<TSection, TChapter, TItem>
    {
        IReadOnlyList<TSection>
        TreeSections { get; }
        
        IReadOnlyList<TChapter>
        TreeGetChapters(TSection section);
        
        IReadOnlyList<TItem>
        TreeGetItems(TChapter chapter);
    }
}
