/*
 * Typed calls for user profile endpoints on IClient. Every request fills the {tenant} placeholder
 * with the fixed value "2" rather than a caller argument, and goes through the protected path, so
 * the client needs an authenticator. Search and lookup calls return the deserialized Data. Update
 * calls post or put a body and return only the HTTP status code of the response.
 */
#nullable enable

using System.Net;
using System.Net.Http;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources;

public class UsersResource
{
    /// <summary>
    /// Every call here uses this one client instance, so settings on it, such as the authenticator,
    /// apply to all methods.
    /// </summary>
    readonly IClient client;

    public UsersResource(
        IClient client)
    {
        this.client = client;
    }

    public async Task<List<AffiliationInfo>> SearchHospitals(
        string country,
        string state,
        string city,
        string query,
        CancellationToken ct)
    {
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/hospitals",
            HttpMethod.Get);

        // Unlike the other searches, the four filters are added as query parameters, each with its
        // own name and value.
        request.AddUrlSegment("tenant", "2")
               .AddQueryParameter("country", country)
               .AddQueryParameter("state", state)
               .AddQueryParameter("city", city)
               .AddQueryParameter("query", query);

        var response = await client
            .ExecuteRequestToProtectedUrl<List<AffiliationInfo>>(request, ct)
            .ConfigureAwait(false);

        return response.Data;
    }

    public async Task<List<UserFellowshipInfo>> SearchFellowships(
        string query,
        CancellationToken ct)
    {
        // Here the query string is part of the template, and the search text fills the {query}
        // placeholder through AddUrlSegment rather than AddQueryParameter.
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/fellowships?query={query}",
            HttpMethod.Get);

        request.AddUrlSegment("tenant", "2")
               .AddUrlSegment(nameof(query), query);

        var response = await client
            .ExecuteRequestToProtectedUrl<List<UserFellowshipInfo>>(request, ct)
            .ConfigureAwait(false);

        return response.Data;
    }

    public async Task<List<UserResidencyInfo>> SearchResidency(
        string query,
        CancellationToken ct)
    {
        // This follows the same pattern as SearchFellowships: the text is substituted into the
        // {query} placeholder of the template.
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/residencies?query={query}",
            HttpMethod.Get);

        request.AddUrlSegment("tenant", "2")
               .AddUrlSegment(nameof(query), query);

        var response = await client
            .ExecuteRequestToProtectedUrl<List<UserResidencyInfo>>(request, ct)
            .ConfigureAwait(false);

        return response.Data;
    }

    public async Task<List<UserInternshipInfo>> SearchInternship(
        string query,
        CancellationToken ct)
    {
        // The internship, medical school and university searches repeat this template pattern,
        // each with its own path and result type.
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/internships?query={query}",
            HttpMethod.Get);

        request.AddUrlSegment("tenant", "2")
               .AddUrlSegment(nameof(query), query);

        var response = await client
            .ExecuteRequestToProtectedUrl<List<UserInternshipInfo>>(request, ct)
            .ConfigureAwait(false);

        return response.Data;
    }

    public async Task<List<UserMedicalSchoolInfo>> SearchMedicalSchool(
        string query,
        CancellationToken ct)
    {
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/medicalschools?query={query}",
            HttpMethod.Get);

        request.AddUrlSegment("tenant", "2")
               .AddUrlSegment(nameof(query), query);

        var response = await client
            .ExecuteRequestToProtectedUrl<List<UserMedicalSchoolInfo>>(request, ct)
            .ConfigureAwait(false);

        return response.Data;
    }

    public async Task<List<UserUniversityInfo>> SearchUniversity(
        string query,
        CancellationToken ct)
    {
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/universities?query={query}",
            HttpMethod.Get);

        request.AddUrlSegment("tenant", "2")
               .AddUrlSegment(nameof(query), query);

        var response = await client
            .ExecuteRequestToProtectedUrl<List<UserUniversityInfo>>(request, ct)
            .ConfigureAwait(false);

        return response.Data;
    }

    public async Task<UserInfo> Get(
        string userId,
        CancellationToken ct)
    {
        // userId fills the {userId} path segment, so "42" gives 2/api/users/42 relative to the
        // base URL.
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/{userId}",
            HttpMethod.Get);

        request.AddUrlSegment("tenant", "2")
               .AddUrlSegment(nameof(userId), userId);

        var response = await client
            .ExecuteRequestToProtectedUrl<UserInfo>(request, ct)
            .ConfigureAwait(false);

        return response.Data;
    }

    public async Task<UserBasicDataDictionaries> BasicDataDictionaries(
        CancellationToken ct)
    {
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/userbasicdatadictionaries",
            HttpMethod.Get);

        // Only the tenant segment is filled; the request has no other parameters.
        request.AddUrlSegment("tenant", "2");

        var response = await client
            .ExecuteRequestToProtectedUrl<UserBasicDataDictionaries>(request, ct)
            .ConfigureAwait(false);

        return response.Data;
    }

    public async Task<HttpStatusCode> UpdateBasicData(
        UserBasicInfo userBasicInfo,
        CancellationToken ct)
    {
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/updatebasicdata",
            HttpMethod.Post);

        // The UserBasicInfo object is attached as the request body; only the status code is
        // returned, not any response body.
        request.AddUrlSegment("tenant", "2")
               .AddBody(userBasicInfo);

        var response = await client
            .ExecuteRequestToProtectedUrl(request, ct);

        // The status code is read from the response object itself, so it is available even though
        // no body is deserialized.
        return response.StatusCode;
    }

    public async Task<TakeResult<UserInfo>> List(
        string url,
        TakeOptions options,
        CancellationToken ct)
    {
        // The caller provides the complete URL; only the take options are added, and the fixed
        // tenant value is not applied here.
        IRestRequest request = new RestRequest(url, HttpMethod.Get);
        request.AddTakeOptions(options);

        var response = await client
            .ExecuteRequestToProtectedUrl<TakeResult<UserInfo>>(request, ct)
            .ConfigureAwait(false);

        return response.Data;
    }

    public async Task<TakeResult<UserPublicComment>> GetPublicComments(
        string userId,
        TakeOptions options,
        CancellationToken ct)
    {
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/comments/{userId}",
            HttpMethod.Get);

        // Combines the fixed tenant, the userId path segment and the take options in one request.
        request.AddUrlSegment("tenant", "2")
               .AddUrlSegment(nameof(userId), userId)
               .AddTakeOptions(options);

        var response = await client
            .ExecuteRequestToProtectedUrl<TakeResult<UserPublicComment>>(request, ct)
            .ConfigureAwait(false);

        return response.Data;
    }

    public async Task<HttpStatusCode> UpdateUpdatePrimaryPractice(
        UserPracticeInfo userPracticeInfo,
        CancellationToken ct)
    {
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/updateuserpractice",
            HttpMethod.Post);

        // The practice info is sent as the body of a POST, and the caller gets the response status
        // code.
        request.AddUrlSegment("tenant", "2")
               .AddBody(userPracticeInfo);

        var response = await client
            .ExecuteRequestToProtectedUrl(request, ct);

        return response.StatusCode;
    }

    public async Task<HttpStatusCode> AddHospital(
        AffiliationInfo affiliations,
        CancellationToken ct)
    {
        // Adding a hospital uses PUT on the same hospitalaffiliation path that RemoveHospital
        // calls with DELETE.
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/hospitalaffiliation",
            HttpMethod.Put);

        request.AddUrlSegment("tenant", "2")
               .AddBody(affiliations);

        var response = await client
            .ExecuteRequestToProtectedUrl(request, ct);

        // Returns the status code of the PUT; the response body is not read.
        return response.StatusCode;
    }

    public async Task RemoveHospital(
        int hospitalId,
        CancellationToken ct)
    {
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/hospitalaffiliation",
            HttpMethod.Delete);

        // On DELETE the hospital id goes in the query string as hospitalId, not in a body.
        request.AddUrlSegment("tenant", "2")
               .AddQueryParameter(nameof(hospitalId), hospitalId);

        // Awaited only for completion; the response, including its status, is ignored.
        await client.ExecuteRequestToProtectedUrl(request, ct);
    }

    public async Task<HttpStatusCode> UpdateClinicalSpecialities(
        List<string> specialities,
        CancellationToken ct)
    {
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/updateclinicalspecialities",
            HttpMethod.Post);

        // The list of speciality strings is sent as a single body value.
        request.AddUrlSegment("tenant", "2")
               .AddBody(specialities);

        var response = await client
            .ExecuteRequestToProtectedUrl(request, ct);

        return response.StatusCode;
    }

    public async Task<HttpStatusCode> UpdateBiography(
        string biography,
        CancellationToken ct)
    {
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/updatebiography",
            HttpMethod.Post);

        // The biography string itself is the body, passed to AddBody like the object bodies of the
        // other updates.
        request.AddUrlSegment("tenant", "2")
               .AddBody(biography);

        var response = await client
            .ExecuteRequestToProtectedUrl(request, ct);

        return response.StatusCode;
    }

    public async Task<HttpStatusCode> UpdateEducation(
        UserEducationalTypeInfo userEducationalTypeInfo,
        CancellationToken ct)
    {
        // The education info object is posted as the body, and the status code is returned.
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/updateusereducation",
            HttpMethod.Post);

        request.AddUrlSegment("tenant", "2")
               .AddBody(userEducationalTypeInfo);

        var response = await client
            .ExecuteRequestToProtectedUrl(request, ct);

        return response.StatusCode;
    }

    public async Task<HttpStatusCode> SaveSocialMediaLink(
        SocialMediaLinkInfo socialMediaLinkInfo,
        CancellationToken ct)
    {
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/savesocialmedialink",
            HttpMethod.Post);

        request.AddUrlSegment("tenant", "2")
               .AddBody(socialMediaLinkInfo);

        // Uses the generic overload, so the response is read as SocialMediaLinkInfo, yet only the
        // status code is returned and the parsed data is dropped.
        var response = await client
            .ExecuteRequestToProtectedUrl<SocialMediaLinkInfo>(request, ct)
            .ConfigureAwait(false);

        return response.StatusCode;
    }

    public async Task<HttpStatusCode> UpdatePublicationsPrivacyLevel(
        int privacyLevel,
        CancellationToken ct)
    {
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/updatepublicationsprivacylevel",
            HttpMethod.Post);

        // The privacy level integer is the whole body; UpdateCommentsPrivacyLevel below does the
        // same for comments on a different path.
        request.AddUrlSegment("tenant", "2")
               .AddBody(privacyLevel);

        var response = await client
            .ExecuteRequestToProtectedUrl(request, ct);

        return response.StatusCode;
    }

    public async Task<HttpStatusCode> UpdateCommentsPrivacyLevel(
        int privacyLevel,
        CancellationToken ct)
    {
        // Mirrors UpdatePublicationsPrivacyLevel except for the path; the integer body is the only
        // input.
        IRestRequest request = new RestRequest(
            "{tenant}/api/users/updatecommentsprivacylevel",
            HttpMethod.Post);

        request.AddUrlSegment("tenant", "2")
               .AddBody(privacyLevel);

        var response = await client
            .ExecuteRequestToProtectedUrl(request, ct);

        return response.StatusCode;
    }
}
