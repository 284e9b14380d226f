/*
 * API-backed related question with settable data and a Save that returns an async method.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public interface IApiRelatedQuestion
{
    RelatedQuestion Data { get; set; }
    IAsyncMethod Save();
}
