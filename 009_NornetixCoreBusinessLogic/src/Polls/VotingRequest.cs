/*
 * Body for vote calls: the chosen option, references and an Against flag.
 */
namespace Nornetix.Core.BusinessLogic.Polls;

public class VotingRequest
{
    public int OptionId { get; set; }

    public string[] References { get; set; }

    public bool Against { get; set; }
}
