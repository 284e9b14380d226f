/*
 * Data holder pairing a linked topic with its topic and question progress values.
 */
using Nornetix.Core.Data.StudyPlans;

namespace Nornetix.Core.Presentation.StudyPlans
{
    public class EventTopicWithProgress
    {
        public LinkedTopic LinkedTopic { get; set; }

        public int TopicProgress { get; set; }

        public int TopicQuestionProgress { get; set; }
    }
}
