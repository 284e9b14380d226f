/*
 * Keeps a poll only in memory. Save replaces Data with a cleaned deep copy, and Delete, Submit and
 * Fetch return empty methods.
 */
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ApiAdapters
{
    using Poll = Nornetix.Core.Data.Cases.PostNewCase.Poll;
    public class InMemoryApiPoll : IApiPoll
    {
        public Poll Data { get; set; }

        public IAsyncMethod Save()
        {
            return IAsyncMethod.Create(
                () =>
                {
                    // Works on a deep copy, and each kept option is also a copy changed with a
                    // with expression. The old Data objects are never altered, and only the final
                    // assignment swaps them.
                    var targetPollData = Data.DeepClone();
                
                    targetPollData.Options.Clear();
                    foreach (var (option, i) in Data.Options.Indexed())
                    {
                        // Options with a blank description are dropped.
                        if (option.Description.IsNullOrWhiteSpaceString())
                        {
                            continue;
                        }
                        
                        // An option keeps its original position as Id, so skipped options leave
                        // gaps: if the second of three options is blank, the saved ones carry the
                        // first and third positions.
                        targetPollData.Options.Add(option.DeepClone() with
                            { Id = i });
                    }

                    // The saved poll gets the fixed Id 1, so it has a non-null Id after Save.
                    targetPollData.Id = 1;

                    Data = targetPollData;
                }
            );
        }

        public IAsyncMethod Delete()
        {
            return IAsyncMethod.Create();
        }

        public IAsyncMethod Submit()
        {
            return IAsyncMethod.Create();
        }

        public IAsyncMethod Fetch()
        {
            return IAsyncMethod.Create();
        }
    }
}
