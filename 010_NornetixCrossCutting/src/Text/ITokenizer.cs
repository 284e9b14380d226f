using System.Collections.Generic;

namespace Nornetix.CrossCutting.Text;

/// <summary>
///     Interface for specifying the tokenization strategy.
/// </summary>
public interface ITokenizer
{
    /// <summary>
    /// An IList is returned, so callers can index tokens and read their count.
    /// </summary>
    IList<string> GetTokens(string term);
}
