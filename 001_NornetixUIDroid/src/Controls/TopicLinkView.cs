using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Topics;
using Nornetix.CrossCutting;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// The topic an article, case, video or podcast belongs to, after its specialty
    /// ("Orthopaedics › ACL tear"); a tap opens the topic. Without a topic it is not shown.
    /// </summary>
    public class TopicLinkView : TextView
    {
        private TopicLink link;

        protected TopicLinkView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public TopicLinkView(Context context) : base(context)
        {
            Click += OnClick;
        }

        public TopicLinkView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Click += OnClick;
        }

        public void Show(TopicLink link)
        {
            this.link = link;
            Text = link?.Topic == null ? null : string.IsNullOrEmpty(link.Speciality?.Title) ? link.Topic.Title : $"{link.Speciality.Title} \u203A {link.Topic.Title}";
            Visibility = link?.Topic == null ? ViewStates.Gone : ViewStates.Visible;
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (link?.Topic != null)
            {
                ObjectFactory.Instance.Get<INavigationService>().ShowTopic(link.Topic);
            }
        }
    }
}
