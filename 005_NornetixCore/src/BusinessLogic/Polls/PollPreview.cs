/*
 * Short poll summary with an id, a voted flag and a response count, but no definition.
 */
namespace Nornetix.Core.BusinessLogic.Polls
{
    public class PollPreview
    {
        public string Id { get; set; } = null!;

        public bool Voted { get; set; }

        public int Responses { get; set; }
    }
}
