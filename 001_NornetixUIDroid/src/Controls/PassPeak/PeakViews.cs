/*
 * Shows two rows of progress squares for the pass peak screen. Each view builds its squares once
 * in its constructor. The preview flag picks between small colour-only ProgressPreview cells and
 * larger labelled SimpleProgressIndicator cells. Bind copies a model's values into the squares and
 * copies them again on every PropertyChanged. The binding it returns is the only thing that
 * unhooks that handler, so callers must keep it and detach it; a null model leaves every square
 * empty and returns EmptyBinding.
 */
using System.ComponentModel;
using System.Globalization;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.PassPeak;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Maps;

namespace Nornetix.UI.Droid.Controls.PassPeak
{
    /// <summary>
    /// The medical knowledge peak: topics, questions, evidence, cases and videos progress, as
    /// labelled squares or, in a preview, as plain squares.
    /// </summary>
    public class MedicalKnowledgeView : LinearLayout
    {
        /// <summary>
        /// One square per progress kind, kept so that Show can write to it. The constructor adds
        /// them to the row in this left-to-right order.
        /// </summary>
        private readonly ProgressPreview topics;
        private readonly ProgressPreview questions;
        private readonly ProgressPreview evidence;
        private readonly ProgressPreview cases;
        private readonly ProgressPreview videos;

        public MedicalKnowledgeView(Context context, bool preview) : base(context)
        {
            Orientation = Orientation.Horizontal;
            topics = Add(context, preview, ProgressColors.Topic);
            questions = Add(context, preview, ProgressColors.Question);
            evidence = Add(context, preview, ProgressColors.Evidence);
            cases = Add(context, preview, ProgressColors.Case);
            videos = Add(context, preview, ProgressColors.Video);
        }

        /// <summary>
        /// Builds one square, adds it to the row and returns it. In preview the cell is 8dp square,
        /// otherwise 32dp, and every cell gets a 2dp left margin. SimpleProgressIndicator derives
        /// from ProgressPreview, so both kinds fit the same field type.
        /// </summary>
        private ProgressPreview Add(Context context, bool preview, IProgressColors colors)
        {
            var cell = preview ? new ProgressPreview(context) : new SimpleProgressIndicator(context);
            cell.ProgressColors = colors;
            var size = (preview ? 8 : 32).Dp().Px;
            AddView(cell, new LayoutParams(size, size) { LeftMargin = 2.Dp().Px });
            return cell;
        }

        /// <summary>
        /// Shows the knowledge's values and follows their changes until detached; no knowledge
        /// shows empty squares.
        /// </summary>
        public IBinding Bind(MedicalKnowledge knowledge)
        {
            // Reads all five values again on every call, whatever property changed. The
            // null-conditional reads give null, and so empty squares, when knowledge is null.
            void Show()
            {
                topics.Value = knowledge?.TopicsProgress;
                questions.Value = knowledge?.QuestionsProgress;
                evidence.Value = knowledge?.EvidenceProgress;
                cases.Value = knowledge?.CasesProgress;
                videos.Value = knowledge?.VideosProgress;
            }

            // Runs before the null check, so binding to no model still clears values left by an
            // earlier Bind.
            Show();
            if (knowledge == null)
                return EmptyBinding.Instance;
            // Kept in a local so that the very same delegate can be removed when the binding runs
            // its detach action; a fresh lambda there would not match.
            PropertyChangedEventHandler handler = (_, _) => Show();
            knowledge.PropertyChanged += handler;
            return new GenericBinding(() => knowledge.PropertyChanged -= handler);
        }
    }

    /// <summary>
    /// The patient care peak: task and self progress squares and the achieved level in its colours.
    /// </summary>
    public class PatientCareView : LinearLayout, IPatientCareDisplay
    {
        private readonly ProgressPreview task;
        private readonly ProgressPreview self;
        private readonly TextView level;
        /// <summary>
        /// Kept apart from the TextView, which holds only the formatted text, so the getter can
        /// return the number.
        /// </summary>
        private decimal? achievedLevel;

        /// <summary>
        /// Uses the same sizing as MedicalKnowledgeView: 8dp squares in preview, 32dp otherwise,
        /// each with a 2dp left margin. The level cell is a centred TextView of the same size.
        /// </summary>
        public PatientCareView(Context context, bool preview) : base(context)
        {
            Orientation = Orientation.Horizontal;
            var size = (preview ? 8 : 32).Dp().Px;
            task = preview ? new ProgressPreview(context) : new SimpleProgressIndicator(context);
            task.ProgressColors = ProgressColors.Task;
            AddView(task, new LayoutParams(size, size) { LeftMargin = 2.Dp().Px });
            self = preview ? new ProgressPreview(context) : new SimpleProgressIndicator(context);
            self.ProgressColors = ProgressColors.Self;
            AddView(self, new LayoutParams(size, size) { LeftMargin = 2.Dp().Px });
            level = new TextView(context) { Gravity = GravityFlags.Center };
            AddView(level, new LayoutParams(size, size) { LeftMargin = 2.Dp().Px });
            // Runs the setter once so the level cell starts as "-" in the colours for no level
            // instead of being blank.
            AchievedLevel = null;
        }

        public int? TaskProgress
        {
            get => task.Value;
            set => task.Value = value;
        }

        public int? SelfProgress
        {
            get => self.Value;
            set => self.Value = value;
        }

        public decimal? AchievedLevel
        {
            get => achievedLevel;
            set
            {
                achievedLevel = value;
                // Shows at most one decimal with a dot in every locale: 4 shows "4", 3.5 shows
                // "3.5", 3.14 shows "3.1", and null shows "-".
                level.Text = value?.ToString("0.#", CultureInfo.InvariantCulture) ?? "-";
                // The colour scheme returns colour strings, which ParseColor turns into colours.
                // The value is passed on as float?, so null stays null for the scheme.
                level.SetTextColor(Color.ParseColor(ProgressColors.AchievedLevel.GetForegroundColor((float?)value)));
                level.SetBackgroundColor(Color.ParseColor(ProgressColors.AchievedLevel.GetBackgroundColor((float?)value)));
            }
        }

        /// <summary>
        /// Shows the patient care's values and follows their changes until detached; no patient
        /// care shows empty squares.
        /// </summary>
        public IBinding Bind(PatientCare patientCare)
        {
            void Show()
            {
                TaskProgress = patientCare?.TaskProgress;
                SelfProgress = patientCare?.SelfProgress;
                // The cast turns the model's level into the decimal? the property takes; a missing
                // model or level gives null.
                AchievedLevel = (decimal?)patientCare?.AchievedLevel;
            }

            Show();
            if (patientCare == null)
                return EmptyBinding.Instance;
            PropertyChangedEventHandler handler = (_, _) => Show();
            patientCare.PropertyChanged += handler;
            return new GenericBinding(() => patientCare.PropertyChanged -= handler);
        }
    }
}
