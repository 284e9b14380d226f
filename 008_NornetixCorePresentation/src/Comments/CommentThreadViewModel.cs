/*
 * Screen that shows the comment thread for one ContentLink target. Initialize must run before the
 * screen starts. It stores the title, subtitle, target and read-only flag, then creates the thread
 * through ICommentThreadFactory and an input form through ICommentInputFormFactory, both given the
 * view model's Scope. Finally it connects the form to the thread. OnStart warms up the thread, and
 * GetScreenInfo builds screen info from the same target.
 */
using System;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Comments.Threads;
using CommentItem = Nornetix.Core.Presentation.Comments.Threads.CommentThread.CommentItem;

namespace Nornetix.Core.Presentation.Comments
{
    public class CommentThreadViewModel : ViewModel, IHasInitializer<CommentThreadViewModel.Parameters>,
        IScreen, ICompositeTitleProvider, ITitleProvider, ISubtitleProvider, ITrackable,
        ICommentThreadViewModel
    {
        private readonly CommentActions commentActions;
        private readonly ICommentThreadFactory threads;
        private readonly ICommentInputFormFactory forms;

        private bool readOnly;
        private ContentLink target;

        public CommentThreadViewModel(CommentActions commentActions, ICommentThreadFactory threads, ICommentInputFormFactory forms)
        {
            this.commentActions = commentActions;
            this.threads = threads;
            this.forms = forms;
        }

        public void Initialize(Parameters parameters)
        {
            Title = parameters.Title;           
            Subtitle = parameters.Subtitle;
            target = parameters.Target;
            readOnly = parameters.ReadOnly;

            // The subthread title and subtitle are lambdas, so they read the current Title and
            // Subtitle each time a subthread asks, not a copy taken here.
            Thread = threads.CreateFor(Tenant.Current, target, new ICommentThreadFactory.ThreadOptions
            {
                Readonly = readOnly,
                SubthreadTitleFor = _ => Title,
                SubthreadSubtitleFor = _ => Subtitle,
            }, Scope);

            // The thread is added to Scope, which was also passed to both factories, so the
            // thread, its form and this view model share one scope.
            Scope.Add(Thread);

            Form = forms.Create(Scope);
            Form.Connect(Thread);
        }

        public void Initialize(object parameters)
        {
            // Untyped entry point; a parameters object of any other type makes the cast throw
            // InvalidCastException.
            Initialize((Parameters)parameters);
        }
        
        public string Title { get; private set; }

        public string Subtitle { get; private set; }

        public bool ReadOnly => readOnly;

        public CommentThread Thread { get; private set; }

        public CommentInputForm Form { get; private set; }

        public CommentActions CommentActions => commentActions;

        protected override void OnStart()
        {
            // Thread is only set by Initialize, so starting before Initialize fails here with a
            // null reference.
            Thread.Warmup();
        }

        public Screen GetScreenInfo()
        {
            return ScreenBuilder.Comments(target);
        }

        public class Parameters
        {
            public string Title { get; set; }

            public string Subtitle { get; set; }

            public Uri Url { get; set; }

            public bool ReadOnly { get; set; }

            public ContentLink Target { get; set; }
        }
    }
}
