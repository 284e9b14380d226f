using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.Core.Presentation.Messages;
using Nornetix.Core.Serialization;
using Nornetix.UI.Droid.Features.Messages;
using Nornetix.UI.Droid.Features.ProfileUpdate;
using Nornetix.UI.Droid.Fragments.Comments;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// The screens of messages, group discussions and profile editing on the Android stand-in, hosted
/// as ScreenJobsHost hosts them; the profile's requests (site 2) are recorded too.
/// </summary>
[Collection("App")]
public class MessagesScreensTests : ScreenJobsHost
{
    private const string Profile = "{\"Id\":\"u7\",\"FirstName\":\"Ann\",\"LastName\":\"Lee\",\"Title\":\"MD\",\"Country\":\"US\",\"SpecialtyId\":9,\"Specialty\":\"Knee\",\"Position\":\"Attending\",\"AccountEmail\":\"ann@example.com\"," +
        "\"UserProfileInfo\":{\"Biography\":\"Knee surgeon.\",\"Expertise\":[\"ACL\"],\"PracticeName\":\"Knee Co\",\"OfficeCountry\":\"US\",\"ProfessionalInfo\":{\"ProfessionalPathId\":1}," +
        "\"EducationInfo\":[{\"School\":\"Boston University\",\"EducationType\":1}],\"Affiliations\":[{\"HospitalId\":7,\"HospitalName\":\"Boston General\"}]," +
        "\"SocialMediaLinks\":[{\"SocialMediaLinkId\":3,\"SocialMediaTypeId\":1,\"Link\":\"https://twitter.com/annlee\"}]}}";

    private const string Dictionaries = "{\"Titles\":[\"MD\"],\"Positions\":[\"Attending\",\"Industry\"],\"Specialties\":{\"9\":\"Orthopaedics\"},\"Subspecialties\":[\"Knee\"]," +
        "\"Countries\":[{\"Id\":1,\"Name\":\"United States\",\"TwoLettersCode\":\"US\",\"States\":[{\"Id\":1,\"Name\":\"Massachusetts\"}]}],\"ProfessionalPaths\":[{\"Id\":1,\"Name\":\"Clinical\"}]," +
        "\"ProfessionalLevels\":[],\"Timezones\":[],\"IndustryTypes\":[\"Pharma\"]}";

    public MessagesScreensTests(AppHost host) : base(host)
    {
        var respond = _host.Respond;
        _host.Respond = (request, body) =>
        {
            var path = request.Url.AbsolutePath;
            if (!path.StartsWith("/2/api/users/"))
                return respond(request, body);
            if (path != "/2/api/users/u7")
            {
                lock (_requests) _requests.Add($"{request.HttpMethod} {path}{request.Url.Query} {body}".TrimEnd());
            }

            // The profile's routes (the signed-in user's among them) answer what the test sets.
            return _routes.TryGetValue($"{request.HttpMethod} {path}", out var json) ? (200, json) : respond(request, body);
        };
    }

    [Fact]
    public async Task Conversation_ShowsItsMessages_AndAReplySentIsDraftedAndPublished()
    {
        _routes["GET /5/api/messagingsystem/messages/thread/desc"] = "{\"Total\":2,\"Items\":[" +
            "{\"MessageId\":2,\"OriginalMessageId\":1,\"MessageSubject\":\"Knee clinic\",\"MessageBody\":\"Yes, I can take it.\",\"CreatedOn\":\"2026-12-10T10:00:00Z\",\"FromUserID\":\"u7\"}," +
            "{\"MessageId\":1,\"MessageSubject\":\"Knee clinic\",\"MessageBody\":\"Can you cover Friday?\",\"CreatedOn\":\"2026-12-10T09:00:00Z\",\"FromUserID\":\"2\"}]}";
        _routes["POST /5/api/messagingsystem/messages/1/draft"] = "{\"MessageId\":9}";
        _routes["POST /5/api/messagingsystem/messages/9/publish"] = "{\"MessageId\":9,\"OriginalMessageId\":1,\"MessageBody\":\"See you there\"}";
        _routes["GET /5/api/messagingsystem/messages/thread/desc/part"] = "{\"Total\":0,\"Items\":[]}";
        var fragment = new MessageFragment();
        fragment.SetParametersReference(new MessageViewModel.Params { OriginalMessageId = 1 });
        Host(fragment);
        await WaitFor(() => Texts(fragment.View).Contains("Can you cover Friday?"));
        var input = Descendants(fragment.View).OfType<EditText>().Single();
        input.Text = "See you there";
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "SEND").PerformClick();
        await WaitFor(() => _requests.Any(x => x.StartsWith("POST /5/api/messagingsystem/messages/9/publish")));

        Assert.Contains("Yes, I can take it.", Texts(fragment.View));
        Assert.Equal("Thread: Knee clinic", fragment.NavigationItem.Title);
        var draft = _requests.Single(x => x.StartsWith("POST /5/api/messagingsystem/messages/1/draft")).Split(' ', 3);
        Assert.Equal("See you there", (string)JObject.Parse(draft[2])["Text"]);
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/messagingsystem/messages/9/publish"));
    }

    [Fact]
    public async Task NewMessageToAPerson_TypedAndSent_IsDraftedToThatPersonAndPublished()
    {
        _routes["POST /5/api/messagingsystem/messages/draft"] = "{\"MessageId\":12}";
        _routes["POST /5/api/messagingsystem/messages/12/publish"] = "{\"MessageId\":12}";
        var fragment = new MessageEditorFragment();
        // As a person's profile opens it: that person is the recipient.
        fragment.SetParametersReference(new MessageEditorViewModel.Params { ToUserInfo = new UserInfo { Id = "9", FirstName = "Bo", LastName = "Ek" } });
        Host(fragment);

        var fields = Descendants(fragment.View).OfType<EditText>().Where(x => x.Hint != "To").ToList();
        fields[0].Text = "Knee clinic";
        fields[1].Text = "Can you cover Friday?";
        var send = Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "SEND");
        var shown = Texts(fragment.View).Contains("Bo Ek");
        send.PerformClick();
        await WaitFor(() => _requests.Any(x => x.StartsWith("POST /5/api/messagingsystem/messages/12/publish")));
        Assert.True(shown);
        var draft = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/messagingsystem/messages/draft")).Split(' ', 3)[2]);
        Assert.Equal((9, "Knee clinic", "Can you cover Friday?"), ((int)draft["ToUserID"], (string)draft["Subject"], (string)draft["Body"]));
    }
}
