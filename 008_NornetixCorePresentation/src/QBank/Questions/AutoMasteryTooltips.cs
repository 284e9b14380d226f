/*
 * Builds the user-facing hint texts for self-mastery levels, addressed by the user's first name
 * and filled in with the thresholds, windows and timeout from one AutoUpdateProgressConfig. For,
 * ForRightAnswerAt40 and ForWrongAnswerAt each pick a private message builder by level or count.
 * AnswerTimeoutMessage covers a take made too soon after the previous one. Every text is built on
 * each call from the current user and config objects.
 */
using System;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data.Qbank;

namespace Nornetix.Core.Presentation.QBank.Questions
{
    public class AutoMasteryTooltips : IAutoMasteryTooltips
    {
        private readonly User user;
        private readonly AutoUpdateProgressConfig config;

        public AutoMasteryTooltips(User user, AutoUpdateProgressConfig config)
        {
            this.user = user;
            this.config = config;
        }

        /// <summary>
        /// Only the exact levels 0, 20, 40, 60, 80 and 100 have a text; any other value, such as
        /// 50, gives null.
        /// </summary>
        public string For(int progress) => progress switch
        {
            0   => P0(),
            20  => P20(),
            40  => P40(),
            60  => P60(),
            80  => P80(),
            100 => P100(),
            _   => null
        };

        /// <summary>
        /// Fewer than three correct in a row gives the plain repeat message, and three or more
        /// gives the text about highlighting to reach 80. The cut-off of 3 is fixed here and does
        /// not come from the config thresholds.
        /// </summary>
        public string ForRightAnswerAt40(int correctInRow) => correctInRow < 3
            ? P40_RightAnswer()
            : P40_RightAnswer_3rdInRow();

        /// <summary>
        /// Keyed by the level before the wrong answer. 0 returns the 20% text because a first wrong
        /// take lifts the level to 20, and levels outside the listed ones give null.
        /// </summary>
        public string ForWrongAnswerAt(int progress) => progress switch
        {
            0   => P20(),
            20  => P20_WrongAnswer(),
            40  => P40_WrongAnswer(),
            60  => P60_WrongAnswer(),
            80  => P80_WrongAnswer(),
            100 => P100_WrongAnswer(),
            _   => null
        };

        /// <summary>
        /// A null correct means no earlier take result is known, so the text leaves out whether it
        /// was right or wrong; the hour count is the timeout rounded down.
        /// </summary>
        public string AnswerTimeoutMessage(bool? correct, int progress)
        {
            return correct == null
                ? $"{Name()}, you already took this question within last {Hours(config.MasteryAdvanceTimeout)}-hours. It's too soon to take it again, so we are keeping you at {progress}%."
                : $"{Name()}, you already took this question within last {Hours(config.MasteryAdvanceTimeout)}-hours and got it {(correct.Value ? "correct" : "wrong")}. It's too soon to take it again, so we are keeping you at {progress}%.";
        }

        private string P0() => $"{Name()}, you've never seen the question.";

        private string P20() => $"Ouch, {Name()}, you got the question incorrect. Therefore you are at 20% for trying. Do the question at a later date and get it correct to advance to 40%.";

        private string P40() => $"Cool, {Name()}, you got the question correct. Therefore, you are at 40%. Now highlight the key tested concept in the explanation and highlight the key clinical findings in the conclusion of the referenced article abstracts or answer the question correctly {config.Mastery60CorrectResponsesThreshold} times in a row in the next {Days(config.Mastery60Window)} days to advance to 60%.";

        private string P60() => $"Cool, {Name()}, you got the question correct and read the explanation and conclusion of the abstracts or answered the question correctly {config.Mastery60CorrectResponsesThreshold} times in a row. Therefore, you are at 60%. Answer the question correctly {config.Mastery80CorrectResponsesThreshold} times in a row in the next {Days(config.Mastery80Window)} days to advance to 80%.";

        private string P80() => $"{Name()}, you got the question correct {config.Mastery80CorrectResponsesThreshold} times in a row in the last {Days(config.Mastery80Window)} days. Therefore, you are at 80%. Now type in the correct response and select it from the drop down menu to advance to 100%.";

        private string P100() => $"{Name()}, congratulations you have mastered the question and are at 100%.";

        private string P40_RightAnswer() => $"Cool, {Name()}, you did the question and got it correct again and therefore are at 40%. Now highlight the key tested concept in the explanation and highlight the key clinical findings in the conclusion of the referenced article abstracts or answer the question correctly {config.Mastery60CorrectResponsesThreshold} times in a row in the next {Days(config.Mastery60Window)} days to advance to 60%.";

        private string P40_RightAnswer_3rdInRow() => $"{Name()}, you got the question correct {config.Mastery80CorrectResponsesThreshold} times in a row in the last {Days(config.Mastery80Window)} days. Now highlight the key tested concept in the explanation and highlight the key clinical findings in the conclusion of the referenced article abstracts to advance to 80%.";

        private string P20_WrongAnswer() => $"Ouch, {Name()}, you got the question incorrect again. We will keep you at 20% for trying. Do the question again at a later date and get it correct to advance to 40%.";

        private string P40_WrongAnswer() => $"Ouch, {Name()}, you got the question incorrect. You got this question correct before so we will leave you at 40%. Now highlight the key tested concept in the explanation and highlight the key clinical findings in the conclusion of the referenced article abstracts or answer the question correctly {config.Mastery60CorrectResponsesThreshold} times in a row in the next {Days(config.Mastery60Window)} days to advance to 60%.";

        private string P60_WrongAnswer() => $"Ouch, {Name()}, you got the question incorrect. Previously you got the question correct and read the explanation and conclusion of the abstracts or answered the question correctly {config.Mastery60CorrectResponsesThreshold} times in a row so we will keep you at 60%. Answer the question correctly {config.Mastery80CorrectResponsesThreshold} times in a row in the next {Days(config.Mastery80Window)} days to advance to 80%";

        private string P80_WrongAnswer() => $"Ouch, {Name()}, you got the question wrong. We will keep you at 80% for trying. Now get the question correct without seeing options listed by typing the correct answer and selecting from our database of 5000 preferred responses.";

        private string P100_WrongAnswer() => $"Ouch, {Name()}, you got the question wrong. We will keep you at 100% for trying.";

        /// <summary>
        /// Falls back to an empty string when there is no user or no first name.
        /// </summary>
        private string Name() => user?.FirstName ?? string.Empty;

        /// <summary>
        /// Rounds down to whole days, so a window of 36 hours shows as 1 day and one under a day
        /// shows as 0.
        /// </summary>
        private static int Days(TimeSpan span) => (int)Math.Floor(span.TotalDays);

        /// <summary>
        /// Rounds down to whole hours, so a 90-minute timeout shows as 1 hour.
        /// </summary>
        private static int Hours(TimeSpan span) => (int)Math.Floor(span.TotalHours);
    }
}
