/*
 * Gives the note and highlight colors for question, article and topic content, taken from that
 * kind's progress color set at level 79 for notes and 19 for highlights.
 */
using Android.Graphics;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Notes
{
    public static class NotesConstants
    {
        /// <summary>
        /// Each read runs GetProgressColor and HexAsColor again, because nothing is cached.
        /// </summary>
        public static Color QuestionNoteColor => ProgressColors.Question.GetProgressColor(79).HexAsColor();
        public static Color QuestionHighlightColor => ProgressColors.Question.GetProgressColor(19).HexAsColor();

        /// <summary>
        /// Article colors come from the Evidence progress set.
        /// </summary>
        public static Color ArticleNoteColor => ProgressColors.Evidence.GetProgressColor(79).HexAsColor();
        public static Color ArticleHighlightColor => ProgressColors.Evidence.GetProgressColor(19).HexAsColor();

        public static Color TopicNoteColor => ProgressColors.Topic.GetProgressColor(79).HexAsColor();
        public static Color TopicHighlightColor => ProgressColors.Topic.GetProgressColor(19).HexAsColor();
    }
}
