/*
 * Inspects a completed response; RunRequest calls it after execution and before returning.
 */
namespace Nornetix.Core.Http.Misc;

using RestSharp.Portable;

internal interface IHttpResponseHandler
{
    void HandleResponse(IRestResponse response);
}
