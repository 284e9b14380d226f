/*
 * Maps a content area to the dashboard mipmap icon shown for it, as an extension method on
 * ContentArea, so callers can write area.GetResourceIconId().
 */
using System;
using Nornetix.Core.Presentation;
using Nornetix.CrossCutting;
using SimpleInjector;
using ContentAreaType = Nornetix.Core.Presentation.ContentArea;

namespace Nornetix.UI.Droid.Style
{
    public static class Icons
    {
        public static int GetResourceIconId(this ContentArea itemType)
        {
            // Topic and Review share one icon, and Card and Evidence use resources named without
            // the _active suffix. Any value not listed here, including an integer cast to the
            // enum, throws ArgumentOutOfRangeException.
            return itemType switch
                   {
                		   ContentArea.Case => Resource.Mipmap.ic_dashboard_case_active,
                		   ContentArea.Card => Resource.Mipmap.ic_dashboard_flashcard,
                		   ContentArea.HighYield => Resource.Mipmap.ic_dashboard_highyield_active,
                		   ContentArea.Question => Resource.Mipmap.ic_dashboard_question_active,
                		   ContentArea.Topic or ContentArea.Review => Resource.Mipmap.ic_dashboard_topic_active,
                		   ContentArea.Video => Resource.Mipmap.ic_dashboard_video_active,
                		   ContentArea.Tutoring => Resource.Mipmap.ic_dashboard_tutoring_active,
                       		ContentArea.Evidence => Resource.Mipmap.ic_dashboard_evidence,
                		_ => throw new ArgumentOutOfRangeException(nameof(itemType), itemType, null)
                   };
        }
    }
}
