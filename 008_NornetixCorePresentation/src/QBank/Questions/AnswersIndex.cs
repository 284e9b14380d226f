/*
 * Builds an in-memory inverted index that maps each lowercased token of an answer option's text to
 * the options containing it. A search term is split the same way, and the options sharing its
 * tokens come back ranked by how many hits each one collects.
 */
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Text;
using Nornetix.Core.BusinessLogic.QBank;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.QBank.Questions
{
    public class AnswersIndex
    {
        private readonly ITokenizer tokenizer;
        /// <summary>
        /// An option whose text repeats a token is added under that token once per repeat, so it
        /// counts more than once when that token is searched.
        /// </summary>
        private readonly Dictionary<string, List<AnswerOption>> index;

        public AnswersIndex() : this(new WordTokenizer())
        {
        }

        public AnswersIndex(ITokenizer tokenizer)
        {
            this.tokenizer = tokenizer;
            index = new Dictionary<string, List<AnswerOption>>();
        }

        public void AddOption(AnswerOption option)
        {
            foreach(var token in GetTokens(option.OptionText))
            {
                if(!index.TryGetValue(token, out var options))
                {
                    options = new List<AnswerOption>();
                    index[token] = options;
                }
                options.Add(option);
            }
        }

        public void AddOptions(IEnumerable<AnswerOption> options)
        {
            foreach(var option in options)
            {
                AddOption(option);
            }
        }

        public IList<AnswerOption> GetMatches(string term)
        {
            // Query tokens are de-duplicated first, and a token with no entry leaves list null
            // before SelfOrEmpty. Each option's rank is its number of hits. OrderByDescending is
            // stable, so ties keep first-seen order: for query "a b" with X under both tokens and
            // Y only under "b", the result is X then Y.
            return GetTokens(term)
                .Distinct()
                .SelectMany(token =>
                {
                    index.TryGetValue(token, out var list);
                    return list.SelfOrEmpty();
                })
                .GroupBy(o => o)
                .OrderByDescending(g => g.Count())
                .Select(g => g.Key)
                .ToList();
        }

        private IEnumerable<string> GetTokens(string term)
        {
            // Indexing and searching both lowercase through this method, so "Heart" and "heart"
            // land on the same key.
            return tokenizer.GetTokens(term).Select(t => t.ToLower());
        }
    }
}
