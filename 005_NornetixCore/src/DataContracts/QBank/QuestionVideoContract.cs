/*
 * Gives a name to a VideoContent item belonging to a question.
 */
using Nornetix.Core.Data.Videos;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    public class QuestionVideoContract
    {
        public string Name { get; set; }

        public VideoContent Video { get; set; }
    }
}
