/*
 * Builds a comment subthread screen from a Params object. Initialize asks the thread factory for a
 * thread on the target, read-only unless the user may post comments, then creates an input form in
 * the same scope and connects it to that thread. Title and Subtitle are stored last, but the
 * thread reads them through lambdas, so it sees the values current when it asks for them.
 */
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;
using Tenant = Nornetix.Core.BusinessLogic.Tenant;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CommentSubthreadViewModel : ViewModel, IHasInitializer<CommentSubthreadViewModel.Params>, ICompositeTitleProvider
{
    public class Params
    {
        public ContentLink Target { get; set; }
        public string Url { get; set; }
        public string[] Path { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
    }
    
    private readonly ICommentThreadFactory threads;
    private readonly ICommentInputFormFactory forms;

    public CommentSubthreadViewModel(
        ICommentThreadFactory threads,
        ICommentInputFormFactory forms)
    {
        this.threads = threads;
        this.forms = forms;
    }

    public string Title { get; private set; }
    public string Subtitle { get; private set; }

    public CommentThread Thread { get; private set; }
    public CommentInputForm InputForm { get; private set; }

    public void Initialize(Params parameters)
    {
        Thread = threads.CreateFor(
            Tenant.Current,
            parameters.Target,
            new ICommentThreadFactory.ThreadOptions
            {
                Readonly = !UserHasPermission(BusinessLogic.UserPermission.PostComments),
                Path = parameters.Path,
                SubthreadTitleFor = _ => Title,
                SubthreadSubtitleFor = _ => Subtitle
            },
            Scope);
        // Adds the thread to the view model's scope, which ties its lifetime to that scope.
        Scope.Add(Thread);

        InputForm = forms.Create(Scope);
        InputForm.Connect(Thread);

        Title = parameters.Title;
        Subtitle = parameters.Subtitle;
    }

    /// <summary>
    /// Untyped entry point. A non-Params object makes the cast throw; null passes the cast and then
    /// fails on parameters.Target.
    /// </summary>
    public void Initialize(object parameters) => Initialize((Params)parameters);
}
