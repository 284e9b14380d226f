/*
 * Groups a topic filter and a focus filter into one object.
 */
namespace Nornetix.Core.Data.QBank.Lookup
{
    public class ClassificationFilter
    {
        public TopicFilter Topic { get; set; }

        public FocusFilter Focus { get; set; }
    }
}
