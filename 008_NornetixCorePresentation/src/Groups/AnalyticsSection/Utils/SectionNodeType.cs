namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.Utils
{
    /// <summary>
    /// What a node of a section tree (ISectionItems.Tree) holds: a plain row, the header row of a
    /// section (its rows hang under it and collapse with it) or a row shown only while its section
    /// is collapsed.
    /// </summary>
    public static class SectionNodeType
    {
        public const int Row = 0;
        public const int Header = 1;
        public const int IfCollapsed = 2;
    }
}
