/*
 * Holds a case's anonymity flag and a privacy level serialized by Newtonsoft as its enum name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Nornetix.Core.Data.Cases.PostNewCase;

public record CaseMetadata {
    public CaseMetadata()
    {
        
    }
    public bool IsAnonymous { get; set; }
    
    [JsonConverter(typeof(StringEnumConverter))]
    public PrivacyLevel PrivacyLevel { get; set; }
}
