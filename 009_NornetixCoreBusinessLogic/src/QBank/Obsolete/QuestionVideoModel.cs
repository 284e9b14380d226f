/*
 * Wraps a question video. It keeps its VideoContent and reads type and identifier from that
 * content.
 */
using System;

namespace Nornetix.Core.BusinessLogic.QBank.Obsolete
{
	public class QuestionVideoModel : QuestionMediaModel
	{
        #region Constructors

        public QuestionVideoModel(QuestionVideo video) : base()
        {
            Content = video.VideoContent;
            Name = video.Name;
            // The link comes from the content, not from the video itself, so video.VideoContent
            // must be non-null.
            Link = video.VideoContent.Link;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read from Content on each access, not stored separately.
        /// </summary>
        public Data.Videos.VideoType Type
        {
            get { return Content.Type; }
        }

        public string Identifier
        {
            get { return Content.Identifier; }
        }

        #endregion

        #region Data properties

        public Data.Videos.VideoContent Content { get; }

        #endregion
    }
}
