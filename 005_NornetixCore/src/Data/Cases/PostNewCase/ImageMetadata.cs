/*
 * Describes one case image: its file, operation, type, time, text and address. ImageType is
 * written to JSON by name rather than by number, through the enum converter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Nornetix.Core.Data.Cases.PostNewCase;

public record ImageMetadata
{
	public string FileName { get; set; }
	public OperationTypeInfo OperationType { get; set; }
	[JsonConverter(typeof(StringEnumConverter))]
	public ImageType ImageType { get; set; }
	public DateTime? ImageDateTime { get; set; }
	public string Description { get; set; }
	public string Comments { get; set; }
	public int? Id { get; set; }
	public Uri ImageUri { get; set; }
}
