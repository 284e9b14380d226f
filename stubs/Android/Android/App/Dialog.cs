// Stand-in of Android for this project: android.app.Dialog, a window over the screen. Show creates
// it (OnCreate) the first time and marks it showing; Dismiss and Cancel close it and tell its
// listeners.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        FrameLayout content;
        bool created;
        IDialogInterfaceOnDismissListener dismissListener;
        IDialogInterfaceOnCancelListener cancelListener;
        IDialogInterfaceOnShowListener showListener;

        public Dialog(Context context) : this(context, 0)
        {
        }

        public Dialog(Context context, int themeResId)
        {
            Context = context;
            ThemeResId = themeResId;
            Window = new Window(context);
        }

        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        public event EventHandler ShowEvent;

        public Context Context { get; }

        public int ThemeResId { get; }

        public Window Window { get; }

        public bool IsShowing { get; private set; }

        public bool Cancelable { get; private set; } = true;

        public bool CanceledOnTouchOutside { get; private set; } = true;

        public string Title { get; private set; }

        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

        internal FrameLayout Content => content ??= new FrameLayout(Context) { Id = Android.Resource.Id.Content };

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        public void Create()
        {
            if (created)
                return;
            created = true;
            OnCreate(null);
        }

        public virtual void SetContentView(int layoutResID)
        {
            Content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Content, true);
        }

        public virtual void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }

        public View FindViewById(int id) => Content.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        public virtual void SetTitle(string title) => Title = title;

        public void SetCancelable(bool flag) => Cancelable = flag;

        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => dismissListener = listener;

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => cancelListener = listener;

        public void SetOnShowListener(IDialogInterfaceOnShowListener listener) => showListener = listener;

        public virtual void Show()
        {
            if (IsShowing)
                return;
            Create();
            IsShowing = true;
            WindowManagerGlobal.Instance.Add(this);
            Content.IsWindowRoot = true;
            Content.DispatchAttachedToWindow();
            Content.RequestLayout();
            OnStart();
            // The show listener and event run at once, inside Show, and Dismiss tells its
            // listeners the same way. On Android these messages are posted to the dialog's handler
            // and arrive later.
            showListener?.OnShow(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Hide() => Content.Visibility = ViewStates.Gone;

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            WindowManagerGlobal.Instance.Remove(this);
            OnStop();
            Content.DispatchDetachedFromWindow();
            Content.IsWindowRoot = false;
            dismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            // Tells the cancel listeners on every call, whether or not the dialog is showing. On
            // Android the cancel message goes out once, until the dialog is shown again.
            cancelListener?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        public virtual void OnBackPressed()
        {
            if (Cancelable)
                Cancel();
        }
    }
}
