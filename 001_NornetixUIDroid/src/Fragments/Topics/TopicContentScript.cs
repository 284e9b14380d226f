using System;
using Android.OS;
using Android.Webkit;
using Java.Interop;
using Newtonsoft.Json;
using Nornetix.Core.Presentation.Topics;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Fragments.Topics
{
    /// <summary>
    /// What the topic's content page calls, exposed to its script as "TopicInterface": its links to
    /// a topic, case, article, poll, footprint or web page, a bullet's Add flash card (the bullet's
    /// ids, markup, name and section, as a JSON array), its embedded images (a JSON array of title
    /// and url) and videos. The calls arrive on the page's thread and are handed to the main looper.
    /// </summary>
    public class TopicContentScript : Object
    {
        public const string Name = "TopicInterface";

        private readonly Handler handler = new Handler(Looper.MainLooper);
        private readonly TopicViewModel model;

        public TopicContentScript(TopicViewModel model)
        {
            this.model = model;
        }

        private void Post(Action action) => handler.Post(action);

        [Export("showTopic")]
        [JavascriptInterface]
        public void ShowTopic(string id) => Post(() => model.ShowTopic(id));

        [Export("showCase")]
        [JavascriptInterface]
        public void ShowCase(string id) => Post(() => model.ShowCase(id));

        [Export("showArticle")]
        [JavascriptInterface]
        public void ShowArticle(string pmid) => Post(() => model.ShowArticle(pmid));

        [Export("showPoll")]
        [JavascriptInterface]
        public void ShowPoll(int pollId) => Post(() => model.ShowPoll(pollId));

        [Export("showEFootprint")]
        [JavascriptInterface]
        public void ShowEFootprint(string id) => Post(() => model.ShowEFootprint(id));

        [Export("openLink")]
        [JavascriptInterface]
        public void OpenLink(string url) => Post(() => model.OpenLink(url));

        [Export("showAddFlashcard")]
        [JavascriptInterface]
        public void ShowAddFlashcard(string parameters) => Post(() => model.ShowAddFlashcard(JsonConvert.DeserializeObject<string[]>(parameters)));

        [Export("loadEmbeddedImages")]
        [JavascriptInterface]
        public void LoadEmbeddedImages(string images) => Post(() => model.LoadEmbeddedImages(JsonConvert.DeserializeObject<ImageDescriptor[]>(images)));

        [Export("showEmbeddedImageAt")]
        [JavascriptInterface]
        public void ShowEmbeddedImageAt(int index) => Post(() => model.ShowEmbeddedImageAt(index));

        [Export("showEmbeddedVideo")]
        [JavascriptInterface]
        public void ShowEmbeddedVideo(string id) => Post(() => model.ShowEmbeddedVideo(id));
    }
}
