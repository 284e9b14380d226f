/*
 * Small helpers for question view models: checking the chosen answer, flipping a bool container,
 * and turning a question body's error status into a localized message.
 */
using System;
using Nornetix.Core.Data.Qbank;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.QBank.Questions
{
    public static class QuestionExtension
    {
        public static bool IsSelectedAnswerCorrect(this QuestionViewModel model)
        {
            // False when either the selected or the correct answer is missing, including when both
            // are missing.
            return model.SelectedAnswer.Value != null && model.Question.Answer != null &&
                   model.SelectedAnswer.Value == model.Question.Answer;
        }

        public static void Toggle(this IValueContainer<bool> value)
        {
            value.Value = !value.Value;
        }

        public static string GetQuestionErrorStatusText(this BusinessLogic.QBank.QuestionBody body)
        {
            // A null or empty status gives an empty string. The two NBS codes share one message,
            // and any other non-empty code gets the general access-denied text.
            if (!String.IsNullOrEmpty(body.ErrorStatus))
            {
                switch (body.ErrorStatus)
                {
                    case "NO_VC_QUESTION_ACCESS":
                        return Localizer.Localize("VC_Question_AccessDenied");

                    case "NO_NBS_QUESTION_ACCESS":
                    case "NO_NBS_QUESTION_OUT_OF_TEST_ACCESS":
                        return Localizer.Localize("NBS_Question_AccessDenied");

                    default:
                        return Localizer.Localize("Question_AccessDenied");
                }
            }

            return "";
        }
    }
}
