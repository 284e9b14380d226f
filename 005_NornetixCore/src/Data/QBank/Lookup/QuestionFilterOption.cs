/*
 * One option listed by a selection filter, with name, title and accessibility flag.
 */
namespace Nornetix.Core.Data.QBank.Lookup
{
    public class QuestionFilterOption
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public bool Accessible { get; set; }
    }
}
