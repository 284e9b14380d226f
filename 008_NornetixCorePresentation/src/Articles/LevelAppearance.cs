/*
 * Maps numeric level and importance ids to hex background colours, and holds the observable voting
 * state shared with the article screen. Both lookups fall back to a default for unknown ids:
 * levels use id 0 and importance uses id -1.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Articles
{
	public class LevelAppearance
	{
		/// <summary>
		/// Ids -1 and 1 share a colour, and id 0 also serves as the fallback, so level 9 resolves
		/// to #2a4e74.
		/// </summary>
		static readonly Dictionary<int, string> colors = new() {
			{ -1, "#C9D8E7" }, // Base
			{ 0, "#2a4e74" }, // Base
			{ 1, "#C9D8E7" }, // Level 1
			{ 2, "#82A4C7" }, // Level 2
			{ 3, "#5F8AB7" }, // Level 3
			{ 4, "#3C71A8" }, // Level 4
			{ 5, "#325D8A" }, // Level 5
		};

		public static string GetBackgroundColor(int levelId)
			=> colors.TryGetValue(levelId, out var color)
				? color
				: colors[0];
	}

	public class ImportanceAppearance
	{
		/// <summary>
		/// Id -1 exists only as the fallback and has the same colour as id 5.
		/// </summary>
		static readonly Dictionary<int, string> colors = new() {
			{ 5, "#7a344e" }, 
			{ 4, "#9e3c61" }, 
			{ 1, "#bb527a" }, 
			{ 2, "#cf819e" }, 
			{ 3, "#d1a2b4" }, 
			{ -1, "#7a344e" }, 
		};

		public static string GetBackgroundColor(int typeId)
			=> colors.TryGetValue(typeId, out var color)
				? color
				: colors[-1];
	}

	/// <summary>
	/// Notifications fire only on real changes, and the article view model relies on them to keep
	/// footprint access in step.
	/// </summary>
	public class VotingInfo: ObservableObject
	{
		bool voted;
		public bool Voted
		{
			get => voted;
			set => SetAndRaiseIfChanged(ref voted, value);
		}

		int votesCount;
		public int VotesCount
		{
			get => votesCount;
			set => SetAndRaiseIfChanged(ref votesCount, value);
		}
	}
}
