/*
 * Sends a registration request as a POST to the account endpoint, with the tenant URL segment
 * fixed to "2" and the registration data as the body, through the base class's ExecuteRequest.
 */
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;
using Newtonsoft.Json;

namespace Nornetix.Core.HttpServices.Services.Account;

public class AccountHttpService : BaseHttpService, IAccountHttpService
{
    public AccountHttpService(IClient client) : base(client)
    {
        
    }

    public Task Register(RegistrationRequest data)
    {
        var request = new RestRequest("{tenant}/api/account", System.Net.Http.HttpMethod.Post)
            .AddUrlSegment("tenant", "2")
            .AddBody(data);

        return ExecuteRequest(request);
    }
}
