/*
 * Renders one step of a skill procedure. A full Step shows its index, name, nested bullets, pearls
 * and pitfalls, and an optional self-mastery progress circle. A bare StepDefinition shows only the
 * index, name and bullets. Update(IStep) clears the previous row's bindings, records the view
 * model and picks the typed overload. The progress circle's open and close callbacks cancel and
 * restart the technique guide's load, and a flag carries an open-time cancellation over to the
 * close.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.SkillMaster.Skills;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Framework.Text;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide.Procedure
{
    public class SkillStepViewHolder : RecyclerView.ViewHolder
    {
        private TextView skillIndex;
        private TextView skillName;
        private TextView skillBullet;
        private TextView pitfallsList;
        private TextView pearlsList;
        private LinearLayout pitfallsView;
        private LinearLayout pearlsView;
        private SelfMasteryCircleProgressIndicator progressCircle;
        /// <summary>
        /// Subscriptions created by the current bind; they are cleared at each Update so that a
        /// recycled row stops following the previous step's observables.
        /// </summary>
        private readonly Bindings bindings = new Bindings();

        private SkillViewModel currentModel;
        /// <summary>
        /// Set when opening the circle cancelled a running load, so that closing it restarts the
        /// load even when nothing changed.
        /// </summary>
        private bool loadCanceled;

        /// <summary>
        /// One symbol per nesting level, cycled: level 1 uses the first symbol, level 4 the last,
        /// and level 5 wraps back to the first because (5 - 1) % 4 = 0.
        /// </summary>
        private static readonly string BulletSymbol = "•◦▪▫";
        /// <summary>
        /// Computed once, when the type is first used, from the application context, and shared by
        /// every holder.
        /// </summary>
        private static readonly int BulletMargin = Android.App.Application.Context.GetPx(15);

        public SkillStepViewHolder(View itemView) : base(itemView)
        {
            skillIndex = itemView.FindViewById<TextView>(Resource.Id.skill_step_index);
            skillName = itemView.FindViewById<TextView>(Resource.Id.skill_step_name);
            skillBullet = itemView.FindViewById<TextView>(Resource.Id.skill_step_bullet);
            skillBullet.SetSpannableFactory(NoCopySpannableFactory.NoCopyInstance);
            pitfallsList = itemView.FindViewById<TextView>(Resource.Id.conjoiner_pitfalls_list);
            pearlsList = itemView.FindViewById<TextView>(Resource.Id.conjoiner_pearls_list);
            pitfallsView = itemView.FindViewById<LinearLayout>(Resource.Id.conjoiner_pitfalls);
            pearlsView = itemView.FindViewById<LinearLayout>(Resource.Id.conjoiner_pearls);
            progressCircle = itemView.FindViewById<SelfMasteryCircleProgressIndicator>(Resource.Id.self_mastery_progress_circle);
            progressCircle.OnClose = RefreshTgOnClose;
            progressCircle.OnOpen = BlockTGLoadOnOpenSm;
            progressCircle.SetProgressType(ProgressType.Self);
        }

        /// <summary>
        /// Does nothing unless the circle reports a change or an earlier open cancelled a load.
        /// Otherwise it cancels any load still running and starts a new Run(false) without awaiting
        /// it.
        /// </summary>
        private void RefreshTgOnClose(bool changed)
        {
            if (!changed && !loadCanceled)
                return;

            if (currentModel?.TechniqueGuide?.Load?.IsRunning?.Value == true)
                currentModel?.TechniqueGuide?.Load?.Cancel();

            currentModel?.TechniqueGuide?.Load?.Run(false).ConfigureAwait(false);
        }

        /// <summary>
        /// Cancels the load only while it is running and records that it did, so RefreshTgOnClose
        /// can restart it.
        /// </summary>
        private void BlockTGLoadOnOpenSm()
        {
            if (currentModel?.TechniqueGuide?.Load?.IsRunning?.Value == true)
            {
                loadCanceled = true;
                currentModel?.TechniqueGuide?.Load?.Cancel();
            }
        }

        /// <summary>
        /// The model is stored before dispatch so that the circle's callbacks act on this row's
        /// view model. An IStep of any other type leaves the views unchanged, with the bindings
        /// already cleared.
        /// </summary>
        public void Update(IStep data, SkillViewModel viewModel)
        {
            bindings.Clear();
            currentModel = viewModel;

            if (data is Step step)
            {
                Update(step, viewModel);
                return;
            }

            if (data is StepDefinition stepDefinition)
            {
                Update(stepDefinition, viewModel);
            }
        }

        public void Update(Step step, SkillViewModel viewModel)
        {
            skillIndex.Text = step.Index.ToString();
            skillName.Text = step.Description;
            skillBullet.SetText(GetBulletsTextSpan(step.Bullets), TextView.BufferType.Spannable);
            pitfallsList.Text = GetFormattedText(step.Pitfalls);
            pearlsList.Text = GetFormattedText(step.Pearls);

            // If either list has entries, the empty one turns Invisible and keeps its space; only
            // when both are empty do both turn Gone. For example, with two pearls and no pitfalls,
            // pearls are Visible and pitfalls Invisible.
            bool pearlsAndPitfallExists = step.Pearls.Any() || step.Pitfalls.Any();
            pearlsView.Visibility = step.Pearls.Any() ? ViewStates.Visible : pearlsAndPitfallExists ? ViewStates.Invisible : ViewStates.Gone;
            pitfallsView.Visibility = step.Pitfalls.Any() ? ViewStates.Visible : pearlsAndPitfallExists ? ViewStates.Invisible : ViewStates.Gone;

            if (viewModel.ShowSelfProgress)
            {
                progressCircle.Visibility = ViewStates.Visible;

                // Step indexes start at 1 and SelfProgress is indexed from 0, so step 1 reads
                // entry 0.
                progressCircle.Circle.SetProgress(viewModel.SelfProgress[step.Index - 1].Value, ProgressType.Self);
                progressCircle.SetProgressType(ProgressType.Self);
            }
            else progressCircle.Visibility = ViewStates.Gone;

            // The bindings are added even when the circle is hidden, so its values still follow
            // the model.
            bindings.Add(progressCircle.Circle.Bind(viewModel.SelfProgress.ElementAt(step.Index - 1)));
            bindings.Add(progressCircle.Bind(viewModel.IsTagged.ElementAt(step.Index - 1)));
        }

        /// <summary>
        /// Definitions carry no pearls, pitfalls or progress, so all three sections are hidden.
        /// </summary>
        public void Update(StepDefinition step, SkillViewModel viewModel)
        {
            skillIndex.Text = step.Index.ToString();
            skillName.Text = step.Description;
            skillBullet.SetText(GetBulletsTextSpan(step.Bullets), TextView.BufferType.Spannable);

            pearlsView.Visibility = ViewStates.Gone;
            pitfallsView.Visibility = ViewStates.Gone;
            progressCircle.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Releases the subscriptions when the Java peer is finalized, in case no further Update
        /// runs to clear them.
        /// </summary>
        protected override void JavaFinalize()
        {
            bindings.Clear();
            base.JavaFinalize();
        }

        /// <summary>
        /// Writes one line per entry, each starting with the first bullet symbol and a space.
        /// AppendLine leaves a trailing newline, and an empty list gives an empty string.
        /// </summary>
        private static string GetFormattedText(IEnumerable<string> list)
        {
            var text = new StringBuilder();
            foreach (var item in list)
            {
                text.Append(BulletSymbol[0]);
                text.Append(" ");
                text.AppendLine(item);
            }

            return text.ToString();
        }

        /// <summary>
        /// Walks the bullets depth first, giving each one its own line, with newlines only between
        /// lines. A bullet at level L gets a first-line margin of BulletMargin × (L − 1) and a
        /// rest-of-lines margin of BulletMargin × L. With a 15 px margin, a level-2 bullet starts
        /// at 15 and wraps at 30, so wrapped text lines up after the symbol. The tab after the
        /// symbol moves to a tab stop one BulletMargin along. A null list gives an empty result,
        /// and a null child list stops the recursion at that bullet.
        /// </summary>
        private static ISpannable GetBulletsTextSpan(IEnumerable<Bullet> bullets)
        {
            var builder = new SpannableStringBuilder();

            void Process(Bullet data)
            {
                if (builder.Length() > 0)
                {
                    builder.Append("\n");
                }

                var level = data.Level;
                var spanStart = builder.Length();
                builder.Append(BulletSymbol[(level - 1) % BulletSymbol.Length]);
                builder.Append("\t");
                builder.Append(data.Text.Trim());

                var spanEnd = builder.Length();

                builder.SetSpan(new LeadingMarginSpanStandard(BulletMargin * (level - 1), BulletMargin * level), spanStart, spanEnd, 0);
                builder.SetSpan(new TabStopSpanStandard(BulletMargin), spanStart, spanEnd, 0);

                var children = data.Bullets;

                if (children is null)
                {
                    return;
                }

                foreach (var child in children)
                {
                    Process(child);
                }
            }

            if (bullets != null)
            {
                foreach (var bullet in bullets)
                {
                    Process(bullet);
                }
            }

            return builder;
        }
    }
}
