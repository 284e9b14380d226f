/*
 * Wraps a plain string-to-string dictionary so it satisfies IDictionaryCompatible; AsDictionary
 * hands back the very instance given to the constructor.
 */
namespace Nornetix.CrossCutting.Data.DictionaryModels;

public class DictionaryScalar : IDictionaryCompatible
{
    private readonly Dictionary<string, string> d;

    public DictionaryScalar(Dictionary<string, string> d) => this.d = d;

    public Dictionary<string, string> AsDictionary() => d;
}
