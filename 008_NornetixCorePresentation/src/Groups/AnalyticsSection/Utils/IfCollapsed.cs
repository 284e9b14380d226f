using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.Utils
{
    /// <summary>
    /// Rows of a section shown only while the section is collapsed (a summary in place of the
    /// hidden rows).
    /// </summary>
    public class IfCollapsed<T> : SectionItems<T>
    {
        private readonly T[] rows;

        public IfCollapsed(T[] items)
        {
            rows = items;
            foreach (var item in items)
                Add(item);
        }

        protected internal override void AppendTo(Node parent)
        {
            foreach (var row in rows)
                parent.Children.Add(new Node { Data = row, NodeType = SectionNodeType.IfCollapsed });
        }
    }
}
