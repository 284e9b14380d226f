/*
 * Lists a sponsor's product topics as a paged collection whose source link is set after
 * construction. The loader reads the link each time it fetches a page and returns an empty result
 * while no link is set. OpenTopic opens a topic by its id and title.
 */
using System;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.DataContracts.Topics;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;
using static Nornetix.Core.Presentation.Common.InfiniteCollection;

namespace Nornetix.Core.Presentation.Sponsors
{
    public class ProductsTabViewModel : ViewModel
    {
        public ProductsTabViewModel(IApiService api, INavigationService navigationService)
        {
            Topics = PagedEx(async (options, ct) => 
            {
                if (link != null)
                {
                    var result = await api.Topics.List(link.Url, options, ct).ConfigureAwait(false);
                
                    return result;
                }
                else
                {
                    // No link, return nothing. 
                    return TakeResult.Empty<TopicContract>();
                }
            });

            OpenTopic = (x) =>
            {
                navigationService.ShowTopic(new Data.Common.ObjectLink(x.Id, x.Title));
            };
        }


        public InfiniteCollectionEx<TopicContract> Topics { get; }

        public Action<TopicContract> OpenTopic { get; }

        /// <summary>
        /// The link is replaced before Reset so the reload uses it. Loading starts now only if the
        /// tab is active; otherwise OnStart starts it. A null uri leaves the list empty.
        /// </summary>
        internal void SetListingUrl(Uri? uri)
        {
            link = uri != null ? new(uri.ToString()) : null;

            Topics.Reset();

            if (IsActive)
            {
                Topics.TriggerLoadingIfNeeded();
            }
        }

        protected override void OnStart()
        {
            Topics.TriggerLoadingIfNeeded();
        }

        private ResourceLink? link;
    }
}
