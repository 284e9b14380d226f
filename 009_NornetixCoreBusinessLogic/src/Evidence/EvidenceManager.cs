using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using System;

namespace Nornetix.Core.BusinessLogic.Evidence
{
    /// <summary>
    /// Tested limits the related evidence; All shows every item.
    /// </summary>
    public enum EvidenceDisplayMode
    {
        Tested,
        All,
        WithIncluded,
        Compact
    }

	/// <summary>
	/// Values are not contiguous: Undefined is 0 and TgSkill jumps to 10.
	/// </summary>
	public enum EFootprintType
	{
		/// <summary>
		/// Topic is everything in Learning Goals - a lesson, a quiz, a video, a lab etc.
		/// </summary>
		Topic = 1,

        /// <summary>
        /// A post in the feed.
        /// </summary>
        Post = 2,

		/// <summary>
		/// Community case.
		/// </summary>
		Case = 3,

		/// <summary>
		/// QBank vignette.
		/// </summary>
		Question = 4,

        /// <summary>
        /// Specialty.
        /// </summary>
        Specialty = 5,

		/// <summary>
		/// Undefined type.
		/// </summary>
		EFootprint = 0,

        /// <summary>
        /// TG Skill.
        /// </summary>
        TgSkill = 10,

        NornetixUniversity = 11,
    }

	/// <summary>
	/// Flags: views combine by OR, for example Summary | Abstract = 0x0A.
	/// </summary>
	[Flags]
	public enum PostViewType
	{
		None = 0,
		PubmedOnly = 0x01,
		Summary = 0x02,
		ObInfo = 0x04,
		Abstract = 0x08,
		FullText = 0x10,
		Pdf = 0x20
	}

	/// <summary>
	/// Type plus numeric ID of the item whose related evidence is requested.
	/// </summary>
	public struct EvidenceTarget
	{
		public EFootprintType Type;
		public int Id;
	}
}
