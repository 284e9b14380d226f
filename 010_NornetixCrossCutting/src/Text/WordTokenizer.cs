/*
 * Splits text into runs of letters and digits, treating every other character as a separator.
 */
using System.Text;

namespace Nornetix.CrossCutting.Text;

public class WordTokenizer : ITokenizer
{
    public IList<string> GetTokens(string term)
    {
        if (string.IsNullOrEmpty(term))
        {
            return Array.Empty<string>();
        }

        var builder = new StringBuilder();

        var words = new List<string>();

        void CommitWord()
        {
            // Skipping an empty builder means runs of separators, as in "a,,b", add no empty
            // tokens.
            if (builder.Length > 0)
            {
                var word = builder.ToString();
                words.Add(word);
                builder.Clear();                
            }
        }

        foreach (var c in term)
        {
            if (char.IsLetterOrDigit(c))
            {
                builder.Append(c);
            }
            else
            {
                CommitWord();
            }
            
        }

        // Flushes a word that ends the text, so "foo bar" yields "foo" and "bar".
        CommitWord();

        return words;
    }


}
