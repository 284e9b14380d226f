/*
 * API-backed poll that holds settable Poll data and returns Save, Delete, Submit and Fetch each as
 * an async method.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

using Poll = Nornetix.Core.Data.Cases.PostNewCase.Poll;

public interface IApiPoll
{
    Poll Data { get; set; }
    IAsyncMethod Save();
    IAsyncMethod Delete();
    IAsyncMethod Submit();
    IAsyncMethod Fetch();
}
