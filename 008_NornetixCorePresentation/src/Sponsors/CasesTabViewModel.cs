/*
 * Loads a sponsor's cases into an infinite paged collection whose page loader reads the current
 * `link` field on every request. `SetListingUrl` swaps that link and resets the collection. It
 * reloads at once only while the view model is active; otherwise `OnStart` triggers the first load
 * when the view starts.
 */
using System;
using System.Threading;
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Sponsors
{
    public class CasesTabViewModel : ViewModel
    {
        private ResourceLink? link;

        public CasesTabViewModel(ICasesService casesService)
        {
            Cases = InfiniteCollection
                    .PagedEx(
                            async (TakeOptions options, CancellationToken ct) =>
                            {
                                // With no link set, every page request returns an empty result and
                                // the service is never called.
                                return link != null
                                           ? await casesService.List(link, options, ct).ConfigureAwait(false)
                                           : TakeResult.Empty<CaseBrief>();
                            });
        }

        public InfiniteCollectionEx<CaseBrief> Cases { get; }

        internal void SetListingUrl(Uri? uri)
        {
            link = uri != null ? new ResourceLink(uri.ToString()) : null;

            Cases.Reset();

            if (IsActive)
            {
                Cases.TriggerLoadingIfNeeded();
            }
        }

        protected override void OnStart()
        {
            Cases.TriggerLoadingIfNeeded();
        }
    }
}
