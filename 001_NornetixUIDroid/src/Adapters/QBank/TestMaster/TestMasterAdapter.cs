/*
 * Builds a flat list of typed rows for a RecyclerView and binds each row to a holder of its kind.
 * The screen first calls Begin, which clears the list and adds the summary row and, when a
 * grouping is given, the type/time row. It then appends rows in display order with AddHeader and
 * AddTests. A grouped screen with one header and two tests gives row 0 summary, 1 type/time, 2
 * header, and 3 and 4 tests. None of these calls notifies the RecyclerView. The hide-completed
 * switch, the type/time buttons and test taps report back through the three callbacks given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.TestMaster;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.TestMaster;
using Nornetix.UI.Droid.Adapters.QBank.TestMaster.ViewHolders;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Adapters.QBank.TestMaster
{
    /// <summary>
    /// Rows of a test master: the questions' summary with the hide-completed switch, the type/time
    /// switch where the screen groups by it, then section and chapter headers, each followed by its
    /// tests. A tapped test goes to the screen's callback.
    /// </summary>
    public class TestMasterAdapter : RecyclerAdapter
    {
        /// <summary>
        /// Row kinds. Each is stored with its row and returned as the view type, so holders are
        /// recycled only among rows of the same kind.
        /// </summary>
        private const int SummaryViewType = 0;
        private const int TypeTimeViewType = 1;
        private const int HeaderViewType = 2;
        private const int TestViewType = 3;

        /// <summary>
        /// One entry per row in display order: its kind, and the header title or Test it shows.
        /// Summary and type/time rows carry no data.
        /// </summary>
        private readonly List<(int Type, object Data)> rows = new List<(int, object)>();
        private readonly Action<bool> hideCompletedChanged;
        private readonly ITypeTimeClickListener typeTimeListener;
        private readonly Action<Test> testClick;
        private QuestionsSummary summary;
        private bool hideCompleted;
        private TestsGroupingType? grouping;

        public TestMasterAdapter(Action<bool> hideCompletedChanged, ITypeTimeClickListener typeTimeListener, Action<Test> testClick)
        {
            this.hideCompletedChanged = hideCompletedChanged;
            this.typeTimeListener = typeTimeListener;
            this.testClick = testClick;
        }

        /// <summary>
        /// Starts the rows again: the summary first, and the type/time switch when a grouping is
        /// given.
        /// </summary>
        public void Begin(QuestionsSummary summary, bool hideCompleted, TestsGroupingType? grouping)
        {
            this.summary = summary;
            this.hideCompleted = hideCompleted;
            this.grouping = grouping;
            rows.Clear();
            rows.Add((SummaryViewType, null));
            // A null grouping leaves the type/time row out, so the first header then sits at
            // position 1.
            if (grouping != null)
                rows.Add((TypeTimeViewType, null));
        }

        public void AddHeader(string title) => rows.Add((HeaderViewType, title));

        public void AddTests(IEnumerable<Test> tests)
        {
            foreach (var test in tests)
                rows.Add((TestViewType, test));
        }

        public override int ItemCount => rows.Count;

        public override int GetItemViewType(int position) => rows[position].Type;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var inflater = LayoutInflater.From(parent.Context);
            switch (viewType)
            {
                case SummaryViewType:
                    var summaryHolder = new RecyclerHeaderViewHolder(inflater.Inflate(Resource.Layout.item_testmaster_summary, parent, false));
                    summaryHolder.HideCompletedSwitch.Text = Localizer.Localize("Hide_Completed");
                    summaryHolder.HideCompletedSwitch.CheckedChange += (sender, e) =>
                    {
                        // Binding sets Checked from the hideCompleted field, which fires
                        // CheckedChange too. This check drops that echo, so the callback runs only
                        // on a real change. The field is updated first so later binds keep the
                        // user's choice.
                        if (e.IsChecked != hideCompleted)
                        {
                            hideCompleted = e.IsChecked;
                            hideCompletedChanged(e.IsChecked);
                        }
                    };
                    return summaryHolder;
                case TypeTimeViewType:
                    // The grouping is read only here, when the holder is created, and falls back
                    // to ByType when none is set; OnBindViewHolder does not touch this holder.
                    var typeTimeHolder = new TypeTimeViewHolder(inflater.Inflate(Resource.Layout.item_testmaster_type_time, parent, false), parent.Context, grouping ?? TestsGroupingType.ByType);
                    // The switch colours its buttons' shapes.
                    typeTimeHolder.TypeButton.Background = new GradientDrawable();
                    typeTimeHolder.TimeButton.Background = new GradientDrawable();
                    typeTimeHolder.TypeTimeClickListener = typeTimeListener;
                    typeTimeHolder.SetSwitchColors();
                    return typeTimeHolder;
                case HeaderViewType:
                    return new HeaderViewHolder(inflater.Inflate(Resource.Layout.item_testmaster_header, parent, false));
                default:
                    var testHolder = new TestSummaryViewHolder(inflater.Inflate(Resource.Layout.item_testmaster_test, parent, false));
                    testHolder.ItemView.Click += (sender, e) =>
                    {
                        // Model is read at tap time, so a recycled holder reports the test it
                        // shows now. A holder with no Model sends nothing.
                        if (testHolder.Model != null)
                            testClick(testHolder.Model);
                    };
                    return testHolder;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The case is chosen by holder class, not by row kind, so a TypeTimeViewHolder matches
            // no case and is left as it was created.
            switch (holder)
            {
                case RecyclerHeaderViewHolder summaryHolder:
                    summaryHolder.HideCompletedSwitch.Checked = hideCompleted;
                    // With no summary the percentage is blank and the three counts show only their
                    // labels. The 0 format rounds to a whole number, so 83.6 shows as 84%.
                    summaryHolder.PercentCorrect.Text = summary == null ? string.Empty : $"{summary.PercentCorrect:0}%";
                    summaryHolder.QuestionsCorrect.Text = $"{summary?.QuestionsCorrect} {Localizer.Localize("Questions_Correct")}";
                    summaryHolder.QuestionsTaken.Text = $"{summary?.QuestionsTaken} {Localizer.Localize("Questions_Taken")}";
                    summaryHolder.QuestionsRemaining.Text = $"{summary?.QuestionsRemaining} {Localizer.Localize("Questions_Remaining")}";
                    break;
                case HeaderViewHolder headerHolder:
                    headerHolder.TitleTextView.Text = (string)rows[position].Data;
                    break;
                case TestSummaryViewHolder testHolder:
                    testHolder.UpdateData(holder.ItemView.Context, (Test)rows[position].Data);
                    break;
            }
        }
    }
}
