/*
 * Metadata for a posted video, with VideoType written and read as its enum name by
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Nornetix.Core.Data.Cases.PostNewCase;

public record VideoMetadata
{
	public string FileName { get; set; }
	public OperationTypeInfo OperationType { get; set; }
	[JsonConverter(typeof(StringEnumConverter))]
	public VideoType VideoType { get; set; }
	public DateTime? VideoDateTime { get; set; }
	public string Description { get; set; }
	public int? Id { get; set; }
	public Uri PreviewUri { get; set; }
	public Uri VideoUri { get; set; }

	/// <summary>
	/// Builds a new record from fixed values and the given id, which is null by default, and reads
	/// nothing from the current instance. VideoDateTime is the local time at the call, and VideoUri
	/// stays null.
	/// </summary>
	public VideoMetadata WithPredefinedData(int? id = null)
	{
		return new VideoMetadata()
		{
			Id = id,
			Description = "d",
			FileName = "f",
			VideoDateTime = DateTime.Now,
			VideoType = VideoType.PatientVideo,
			OperationType = new OperationTypeInfo()
			{
				ProcedureNumber = 1,
				TimeReference = TimeReference.After
			},
			PreviewUri = new("https://images.example/previews/sample-preview.jpg?size=758x1080&quality=96&type=album"),
		};
	}
}
