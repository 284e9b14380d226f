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
    }
}
