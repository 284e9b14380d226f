/*
 * Backs a comments popup. The input form is created at construction, either in the popup's own
 * Scope or in a scope the caller passes in. Setting Thread in an object initializer connects the
 * form to that thread and keeps Title in step with the thread's total count. GetScreenInfo reports
 * the Target as the tracked screen.
 */
using System.Reactive.Disposables;
using System.Windows.Input;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CommentsPopupViewModel : ViewModel, ITrackable
{
    private readonly CommentInputForm inputForm;
    private CommentThread thread;
    private string title;

    public CommentsPopupViewModel()
    {
        var forms = ObjectFactory.Instance.Get<ICommentInputFormFactory>();
        inputForm = forms.Create(Scope);
    }

    /// <summary>
    /// The form lives in the parent's scope instead of this popup's own, so its lifetime follows
    /// the caller.
    /// </summary>
    public CommentsPopupViewModel(CompositeDisposable parentScope)
    {
        var forms = ObjectFactory.Instance.Get<ICommentInputFormFactory>();
        inputForm = forms.Create(parentScope);
    }

    public ContentLink Target { get; init; }

    public CommentThread Thread
    {
        get => thread;
        // inputForm is already built by either constructor, so Connect can run as soon as the
        // thread is assigned.
        init
        {
            thread = value;
            inputForm.Connect(thread);
            
            thread.Total.ObserveProperty(t => t.Count, true)
                .Subscribe(SetTitle);
        }
    }

    public string Title
    {
        get => title;
        set => SetAndRaiseIfChanged(ref title, value);
    }
    
    public CommentInputForm InputForm => inputForm;

    public ICommand Close { get; init; }

    public Screen GetScreenInfo() => ScreenBuilder.Comments(Target);

    /// <summary>
    /// A count of 0 gives "COMMENTS" and a count of 5 gives "COMMENTS (5)"; negative counts also
    /// give plain "COMMENTS".
    /// </summary>
    private void SetTitle(int count) => Title = count > 0 ? $"COMMENTS ({count})" : "COMMENTS";
}
