/*
 * Pins the JSON that Newtonsoft.Json writes and reads for the request and metadata contracts.
 * Goals left unset are omitted, poll requests use snake_case keys, and ImageMetadata writes its
 * image type by name while reading the operation type's time reference from a number.
 */
using Newtonsoft.Json;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.SmartLearning;
using Xunit;

namespace Nornetix.Tests;

public class DataContractTests
{
    [Fact]
    public void GoalsUpdate_SendsOnlyTheGoalThatIsSet()
    {
        var json = JsonConvert.SerializeObject(new ConfigurationUpdateRequest { DaysPerWeek = 5 });

        // Only DaysPerWeek was set, so the whole object must serialize to that single key.
        Assert.Equal("{\"DaysPerWeek\":5}", json);
    }

    [Fact]
    public void PollRequests_UseTheServerKeys()
    {
        Assert.Equal("{\"make_active\":true}", JsonConvert.SerializeObject(new PollActivationRequest { MakeActive = true }));
        Assert.Equal("{\"poll_id\":7}", JsonConvert.SerializeObject(new PollLinkRequest { PollId = 7 }));
    }

    [Fact]
    public void ImageMetadata_CarriesTheImageTypeByName()
    {
        var json = JsonConvert.SerializeObject(new ImageMetadata { ImageType = ImageType.Xray });
        Assert.Contains("\"ImageType\":\"Xray\"", json);

        var back = JsonConvert.DeserializeObject<ImageMetadata>("{\"ImageType\":\"MRI\",\"OperationType\":{\"TimeReference\":2,\"ProcedureNumber\":1}}");
        Assert.Equal(ImageType.MRI, back.ImageType);
        // The numeric TimeReference 2 in the input is expected to read back as
        // TimeReference.After.
        Assert.Equal(new OperationTypeInfo { TimeReference = TimeReference.After, ProcedureNumber = 1 }, back.OperationType);
    }
}
