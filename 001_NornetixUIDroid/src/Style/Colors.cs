/*
 * Exposes fixed UI colors for content domains. Each domain color is taken from the shared progress
 * palette at level 60 and converted from hex to an Android Color on every read. The exam color is
 * a literal hex value.
 */
using Android.Graphics;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Style
{
	#region Namespaces

	using MyUtility = ProgressColors;

	#endregion

	public static class Colors
	{
        #region Domains

		public static Color Topic => MyUtility.Topic.GetProgressColor(60).HexAsColor();

		public static Color Card => MyUtility.Card.GetProgressColor(60).HexAsColor();

		public static Color Question => MyUtility.Question.GetProgressColor(60).HexAsColor();

		/// <summary>
		/// Article takes its color from the Evidence palette, not one of its own.
		/// </summary>
		public static Color Article => MyUtility.Evidence.GetProgressColor(60).HexAsColor();

		public static Color Video => MyUtility.Video.GetProgressColor(60).HexAsColor();

		public static Color Case => MyUtility.Case.GetProgressColor(60).HexAsColor();

		#endregion

        #region Experiences

        public static Color Exam => "#78c96b".HexAsColor();

        #endregion
    }
}
