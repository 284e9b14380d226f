namespace Nornetix.Core.Data.Messages
{
    /// <summary>
    /// Two references are equal when their VideoId values match.
    /// </summary>
    public record CustomVideoReference
    {
        /// <summary>
        /// Id of the video.
        /// </summary>        
        public int VideoId { get; set; }

        public string? Title { get; set; }

        public string? Description { get; set; }

        /// <summary>
        /// The picked file of a video not yet uploaded; kept on the device, never sent.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public object? Video { get; set; }
    }
}
