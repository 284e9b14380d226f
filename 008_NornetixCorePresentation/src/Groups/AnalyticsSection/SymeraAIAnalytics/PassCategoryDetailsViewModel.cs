/*
 * Shows one pass category: a resident view model for each resident, an average summary and a group
 * message button. Set rebuilds the list and the summary and keeps the raw sequence, which the
 * button reads for its recipient ids. Clear drops that sequence, empties the list and resets the
 * summary with no residents, so the title counts 0. Set and Clear can be called in any order and
 * each replaces the previous state.
 */
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.SymeraAIAnalytics
{
    public class PassCategoryDetailsViewModel
    {
        private readonly INavigationService navigation;
        private readonly List<SymeraAIResidentViewModel> items = [];
        /// <summary>
        /// Null until the first Set and again after Clear, which is why the button handler checks
        /// it.
        /// </summary>
        private IEnumerable<SymeraResidentInfo> data = null!;

        public PassCategoryDetailsViewModel(PassCategory category, INavigationService navigation)
        {
            this.navigation = navigation;
            Category = category;
            Summary = new PassCategoryAverageReportViewModel();
            SendMessage = new TextButtonViewModelV2("Send a Group Message", () =>
            {
                // Recipients come from the last Set; after Clear there are none.
                if (data != null)
                {
                    navigation.Present<SendMessageDialogViewModel>(new SendMessageDialogViewModel.Parameters()
                    {
                        UserIds = data.Select(x => x.ResidentId).ToArray()
                    });
                }
            });
        }
        
        public PassCategory Category { get; }

        public IEnumerable<SymeraAIResidentViewModel> Residents => items;

        public PassCategoryAverageReportViewModel Summary { get; }

        public ITextButtonViewModelV2 SendMessage { get; }

        public void Set(IEnumerable<SymeraResidentInfo> residents)
        {
            data = residents;
            items.Clear();
            // New view models are built on every Set and the old ones are discarded. ToArray
            // builds them all before the list is filled.
            items.AddRange(residents.Select(info => new SymeraAIResidentViewModel(info, navigation)).ToArray());
            Summary.Set(residents);
        }

        public void Clear()
        {
            data = null!;
            items.Clear();
            // An empty array keeps the summary's title and progress in step with the cleared list.
            Summary.Set(Array.Empty<SymeraResidentInfo>());
        }
    }
}
