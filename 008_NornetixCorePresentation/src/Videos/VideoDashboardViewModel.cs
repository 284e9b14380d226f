/*
 * Dashboard of videos filtered by one shared VideoSearchCriteria object. The paged collection
 * reads _criteria on every page request, so each path that changes it resets the collection:
 * speciality from Initialize, order from Mode and restored criteria from SetPayload. OnStart loads
 * only if needed, while a Mode change resets and requests a page at once. GetPayload hands out the
 * criteria so the filters can be restored.
 */
using System;

using Nornetix.Core.BusinessLogic.Videos;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Resources = Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Videos
{
    public class VideoDashboardViewModel : ViewModel, 
        IHasInitializer<ObjectLink>, 
        IScreen,
        IHasTypedPayload
    {
        private readonly IVideoService _service;
        /// <summary>
        /// Mutated in place and never replaced, because the loader lambda reads this field.
        /// </summary>
        private readonly VideoSearchCriteria _criteria = new VideoSearchCriteria();
        
        public VideoDashboardViewModel(IVideoService service)
        {
            _service = service;
            Videos = InfiniteCollection.PagedEx((options, ct) => _service.GetVideos(_criteria, options, ct), 20, false);
        }

        public void Initialize(ObjectLink speciality)
        {
            Initialize(criteria =>
            {
                // A null link clears the speciality filter.
                criteria.Speciality = speciality?.Id;
            });
        }

        public void Initialize(object parameters)
        {
            Initialize((ObjectLink)parameters);
        }

        private void Initialize(Action<VideoSearchCriteria> setup)
        {
            if (setup != null)
            {
                setup(_criteria);
                Videos.Reset();
            }
        }

        /// <summary>
        /// Copies Order and Speciality into the existing criteria instead of adopting the object.
        /// Null criteria leaves the filters and the loaded pages untouched.
        /// </summary>
        private void Initialize(VideoSearchCriteria criteria)
        {
            if (criteria != null)
            {
                _criteria.Order = criteria.Order;
                _criteria.Speciality = criteria.Speciality;
                Videos.Reset();
            }
        }

        public ContentOrder[] Modes { get; } = {
            ContentOrder.Recent,
            ContentOrder.Popular,
        };

        public ContentOrder Mode
        {
            get { return _criteria.Order; }
            set
            {
                // Setting the current order again does nothing and keeps the loaded pages.
                if (_criteria.Order == value)
                {
                    return;
                }

                _criteria.Order = value;

                CriteriaChanged();
            }
        }

        public InfiniteCollectionEx<VideoBrief> Videos { get; }

        protected override void OnStart()
        {
            Videos.TriggerLoadingIfNeeded();
        }

        private void CriteriaChanged()
        {
            Videos.Reset();
            Videos.LoadMore.Execute();
        }

        public Infrastructure.Analytics.Screen GetScreenInfo()
        {
            return new Infrastructure.Analytics.Screen {
                Name = Resources.Analytics.VideosDashboard
            };
        }

        public IPayload GetPayload()
        {
            // The payload holds the live _criteria instance, so later Mode changes also show in a
            // payload already taken.
            return new Payload { Criteria = _criteria };
        }

        public void SetPayload(IPayload payload)
        {
            // A payload of another type makes this cast throw InvalidCastException.
            var typed = (Payload)payload;
            Initialize(typed.Criteria);
        }

        private class Payload : IPayload
        {
            public VideoSearchCriteria Criteria { get; set; }
        }
    }
}
