/*
 * Pages through a fixed array of question links, asking the view model factory for each page's
 * model on demand, and reports the current position in its title.
 */
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.QBank.Questions;

namespace Nornetix.Core.Presentation.Articles
{
    public class QuestionsSet : ViewModel
    {
        int pageIndex = -1;
        int pageCount;
        readonly ObjectLink[] questions;

        public QuestionsSet(ObjectLink[] questions)
        {
            // A null array becomes empty, and the page index then stays -1 so Title shows no
            // position.
            this.questions = questions ?? new ObjectLink[0];
            pageCount = this.questions.Length;
            if (pageCount > 0)
            {
                pageIndex = 0;
            }

            // Load has nothing to fetch and completes at once.
            Load = new AsyncOperation(ct => Task.CompletedTask);
        }

        public string Title
        {
            get
            {
                // PageIndex 0 with PageCount 5 gives QUESTIONS (1 of 5).
                if (PageCount <= 0 || PageIndex == -1)
                {
                    return "QUESTIONS";
                }

                return $"QUESTIONS ({PageIndex + 1} of {PageCount})";
            }
        }

        public int PageIndex
        {
            get => pageIndex;
            set
            {
                if (SetAndRaiseIfChanged(ref pageIndex, value))
                {
                    OnPropertyChanged(nameof(Title));
                }
            }
        }

        public int PageCount
        {
            get => pageCount;
            set
            {
                if (SetAndRaiseIfChanged(ref pageCount, value))
                {
                    OnPropertyChanged(nameof(Title));
                }
            }
        }

        public IAsyncOperation Load { get; }

        /// <summary>
        /// The index must lie within the question array, and the factory is asked again on every
        /// call.
        /// </summary>
        public QuestionPage GetPage(int index)
        {
            var questionLink = questions[index];
            return ViewModelFactory.Instance.Create<QuestionPage>(questionLink);
        }
    }
}
