using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.Utils
{
    /// <summary>
    /// The rows of a screen made of sections, in order: plain rows (views of type T), nested
    /// sections, rows made from a list of view models (SimilarItems), rows shown only while their
    /// section is collapsed (IfCollapsed) and sections made later (DeferredSectionItems). In a
    /// nested section the first plain row is the section's header and the other rows hang under it,
    /// so collapsing the header hides them. Tree lays the rows out for the view; Reload makes the
    /// rows from the view models again.
    /// </summary>
    public class SectionItems<T> : ISectionItems, IEnumerable<object>
    {
        private readonly List<object> items = new();
        private Tree? tree;

        public BehaviorSubject<bool> IsReady { get; } = new(true);

        public Tree Tree => tree ??= Build();

        public void Add(T item)
        {
            items.Add(item!);
            tree = null;
        }

        public void Add(SectionItems<T> section)
        {
            items.Add(section);
            tree = null;
            // A part that becomes ready later (a deferred section) changes this tree too.
            section.IsReady.Skip(1).Subscribe(_ =>
            {
                tree = null;
                IsReady.OnNext(IsReady.Value);
            });
        }

        public void Add(IEnumerable<SectionItems<T>> sections)
        {
            foreach (var section in sections)
                Add(section);
        }

        public virtual void Reload()
        {
            foreach (var section in items.OfType<SectionItems<T>>())
                section.Reload();
            tree = null;
        }

        public IEnumerator<object> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Puts this section's rows under parent: the first plain row heads the section and the
        /// other rows go under it; rows shown only while collapsed go beside the header, so they
        /// stay when it collapses.
        /// </summary>
        protected internal virtual void AppendTo(Node parent)
        {
            Node? header = null;
            foreach (var item in items)
            {
                if (header == null && item is T row)
                {
                    header = new Node { Data = row, NodeType = SectionNodeType.Header, Expanded = true };
                    parent.Children.Add(header);
                }
                else if (item is IfCollapsed<T> ifCollapsed)
                    ifCollapsed.AppendTo(parent);
                else
                    Append(item, header ?? parent);
            }
        }

        private Tree Build()
        {
            var root = new Tree();
            // The top level has no header: each of its items is a row or a section of its own.
            foreach (var item in items)
                Append(item, root);
            root.Invalidate();
            return root;
        }

        private static void Append(object item, Node parent)
        {
            if (item is SectionItems<T> section)
                section.AppendTo(parent);
            else
                parent.Children.Add(new Node { Data = item, NodeType = SectionNodeType.Row });
        }
    }
}
