/*
 * A top-level node of the map tree holding its chapters in insertion order; Map.AddChapter sets
 * each chapter's indexes before adding it here.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Maps;

public class Section : ObservableObject
{
        public int SectionIndex { get; internal set; }

        public string Title { get; internal set; }

        public IReadOnlyList<Chapter> Chapters => _chapters;

        public Chapter this[int index] => Chapters[index];

        public void AddChapter(Chapter chapter)
        {
            _chapters.Add(chapter);
        }

        private readonly List<Chapter> _chapters = new();
}
