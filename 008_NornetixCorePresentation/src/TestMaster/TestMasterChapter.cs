/*
 * Section and chapter types for test master lists: a section holds chapters and a chapter holds
 * tests. Each is visible only when it has a title, so passing a null title makes IsVisible false.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Presentation.Base;

namespace Nornetix.Core.Presentation.TestMaster
{
    using BusinessLogic.QBank;

    public class TestMasterSection: ListSection<TestMasterChapter>
    {
        public string Title { get; private set; }

        public override bool IsVisible => Title != null;

        public TestMasterSection(string title, List<TestMasterChapter> chapters)
        {
            Title = title;
            Chapters = chapters;
        }
    }

    public class TestMasterChapter : ListChapter<Test>
    {
        public string Title { get; }

        /// <summary>
        /// Set only for chapters built from one exam type group; null otherwise, including for the
        /// untitled group of tests without a type.
        /// </summary>
        public TestExamType? ExamType { get; }

        public override bool IsVisible => Title != null;

        public TestMasterChapter(string title, TestExamType? examType, List<Test> rows)
        {
            Title = title;
            ExamType = examType;
            Rows = rows;
        }
    }

}
