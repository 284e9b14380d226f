/*
 * Tracks whether a question has media to show and raises Changed whenever its response is expanded
 * or collapsed. Question body images and videos always count; response images and videos count
 * only while the response is expanded.
 */
using System;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.QBank.Questions
{
    public class QuestionMediaCollectionViewModel : ViewModel
    {
        private readonly QuestionViewModel _question;
        public event EventHandler Changed;

        public bool HasItems { get; private set; }

        public IValueContainer<bool> Active { get; private set; }

        public QuestionMediaCollectionViewModel(QuestionViewModel question)
        {
            _question = question;
            question.ResponseExpanded.Changed += Response_OnToggle;
            // Computed once from the current expansion state; Active starts off.
            HasItems = IsEmpty(question.ResponseExpanded.Value);
            Active = new SimpleValueContainer<bool>(false);
        }

        public object Obsolete { get; set; }

        private void Response_OnToggle(object sender, bool expanded)
        {
            // With no subscriber to Changed, HasItems is not recomputed and keeps its previous
            // value.
            if (Changed != null)
            {
                HasItems = IsEmpty(expanded);
                Changed(this, EventArgs.Empty);
            }
        }

        private bool IsEmpty(bool expanded)
        {
            var question = _question.Question;
            // Returns true when media exists, so a body image makes HasItems true whether or not
            // the response is expanded.
            if (question.Body.Images.Length > 0 || question.Body.Videos.Length > 0)
            {
                return true;
            }

            if (expanded)
            {
                if (question.ResponseImages.Length > 0 || question.ResponseVideos.Length > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
