// Stand-in of Android for this project: android.view.View. A view keeps what is set on it (id,
// visibility, tags, padding, layout values) and raises its events when code or the host calls it
// (PerformClick, DispatchTouchEvent, Layout...). There is no drawing pass; a view in a window is
// measured and laid out by its window's layout pass when it asks for layout (ViewGroup.Layout.cs).
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;

        Dictionary<int, Java.Lang.Object> keyedTags;
        ViewTreeObserver viewTreeObserver;
        Drawable background;
        ViewStates visibility;
        ViewGroup.LayoutParams layoutParameters;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs)
            : this(context)
        {
            // Only id, visibility and contentDescription are read from the attributes here;
            // Android applies every view attribute and the style.
            if (attrs == null)
                return;
            Id = attrs.GetAttributeResourceValue(XmlAttributeSet.AndroidNs, "id", NoId);
            Visibility = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "visibility") switch
            {
                "invisible" => ViewStates.Invisible,
                "gone" => ViewStates.Gone,
                _ => ViewStates.Visible,
            };
            ContentDescription = Android.Content.Res.ResourceTable.Value(attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "contentDescription"));
        }

        /// <summary>
        /// defStyleAttr is ignored here; Android resolves the view's style from it.
        /// </summary>
        public View(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : this(context, attrs)
        {
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Context Context { get; }

        public Android.Content.Res.Resources Resources => Context?.Resources;

        public virtual int Id { get; set; } = NoId;

        // Gone, or back from gone, the view is laid out anew.
        public virtual ViewStates Visibility
        {
            get => visibility;
            set
            {
                var wasGone = visibility == ViewStates.Gone;
                visibility = value;
                if (wasGone != (value == ViewStates.Gone))
                    RequestLayout();
            }
        }

        public virtual bool Enabled { get; set; } = true;

        public virtual bool Clickable { get; set; }

        public virtual bool NestedScrollingEnabled { get; set; }

        public virtual bool LongClickable { get; set; }

        public virtual bool Focusable { get; set; }

        public virtual bool FocusableInTouchMode { get; set; }

        public bool IsFocused { get; private set; }

        public virtual bool Selected { get; set; }

        public virtual bool Activated { get; set; }

        public bool SaveEnabled { get; set; } = true;

        public bool SaveFromParentEnabled { get; set; } = true;

        public virtual string ContentDescription { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public IViewParent Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters
        {
            get => layoutParameters;
            set
            {
                layoutParameters = value;
                RequestLayout();
            }
        }

        public virtual Drawable Background
        {
            get => background;
            set => background = value;
        }

        public virtual float Alpha { get; set; } = 1f;

        public virtual float Rotation { get; set; }

        public virtual float RotationX { get; set; }

        public virtual float RotationY { get; set; }

        public virtual float TranslationX { get; set; }

        public virtual float TranslationY { get; set; }

        public virtual float TranslationZ { get; set; }

        public virtual float ScaleX { get; set; } = 1f;

        public virtual float ScaleY { get; set; } = 1f;

        public virtual float PivotX { get; set; }

        public virtual float PivotY { get; set; }

        public virtual float Elevation { get; set; }

        public virtual float GetX() => Left + TranslationX;

        public virtual float GetY() => Top + TranslationY;

        public virtual void SetX(float x) => TranslationX = x - Left;

        public virtual void SetY(float y) => TranslationY = y - Top;

        public virtual ViewOutlineProvider OutlineProvider { get; set; }

        public virtual bool ClipToOutline { get; set; }

        /// <summary>
        /// A view in no window still counts as shown here when every view up its chain is Visible;
        /// Android returns false unless the chain reaches a window.
        /// </summary>
        public bool IsShown
        {
            get
            {
                for (View view = this; view != null; view = view.Parent as View)
                    if (view.Visibility != ViewStates.Visible)
                        return false;
                return true;
            }
        }

        public bool IsAttachedToWindow => (RootView as ViewGroup)?.IsWindowRoot ?? false;

        public View RootView
        {
            get
            {
                var view = this;
                while (view.Parent is View parent)
                    view = parent;
                return view;
            }
        }

        public ViewTreeObserver ViewTreeObserver => viewTreeObserver ??= new ViewTreeObserver();

        public Java.Lang.Object GetTag(int key) => keyedTags != null && keyedTags.TryGetValue(key, out var value) ? value : null;

        /// <summary>
        /// Any key is accepted here; Android throws IllegalArgumentException for a key that is not
        /// an application resource id.
        /// </summary>
        public void SetTag(int key, Java.Lang.Object tag) => (keyedTags ??= new())[key] = tag;

        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public virtual void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Context?.Resources.GetDrawable(resid);

        public virtual void SetBackgroundDrawable(Drawable d) => Background = d;

        public View FindViewById(int id) => FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;

        public View FindViewWithTag(Java.Lang.Object tag) => FindViewWithTagTraversal(tag);

        protected internal virtual View FindViewTraversal(int id) => id != NoId && id == Id ? this : null;

        protected internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag) => tag != null && tag.Equals(Tag) ? this : null;

        protected internal virtual void OnFinishInflate()
        {
        }

        public virtual void Invalidate()
        {
        }

        public virtual void PostInvalidate()
        {
        }

        // The window the view is in lays its views out (on the main looper).
        public virtual void RequestLayout() => (RootView as ViewGroup)?.RequestWindowLayout();

        /// <summary>
        /// Visibility and Enabled are not checked here and no other view loses focus, unlike
        /// Android, where one view in the window holds focus.
        /// </summary>
        public virtual bool RequestFocus()
        {
            if (!Focusable && !FocusableInTouchMode)
                return false;
            if (!IsFocused)
            {
                IsFocused = true;
                OnFocusChanged(true, FocusSearchDirection.Down, null);
            }
            return true;
        }

        public virtual void ClearFocus()
        {
            if (IsFocused)
            {
                IsFocused = false;
                OnFocusChanged(false, FocusSearchDirection.Down, null);
            }
        }

        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            FocusChange?.Invoke(this, new FocusChangeEventArgs(gainFocus));
            onFocusChangeListener?.OnFocusChange(this, gainFocus);
        }

        // Queued on the main thread (Looper's stand-in: at once until a host runs its loop).
        static readonly Android.OS.Handler MainHandler = new(Android.OS.Looper.MainLooper);

        /// <summary>
        /// Goes straight to the main handler even when the view is in no window; Android holds such
        /// actions until the view is attached.
        /// </summary>
        public bool Post(Action action) => MainHandler.Post(action);

        public bool Post(Java.Lang.IRunnable action) => MainHandler.Post(action);

        public bool PostDelayed(Action action, long delayMillis) => MainHandler.PostDelayed(action, delayMillis);

        /// <summary>
        /// A plain Post here, not held for the next animation frame as in Android.
        /// </summary>
        public void PostOnAnimation(Java.Lang.IRunnable action) => Post(action);

        public void PostOnAnimation(Action action) => Post(action);

        public bool KeepScreenOn { get; set; }

        public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis) => MainHandler.PostDelayed(action, delayMillis);

        public bool RemoveCallbacks(Java.Lang.IRunnable action)
        {
            MainHandler.RemoveCallbacks(action);
            return true;
        }

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public virtual void StartAnimation(Android.Views.Animations.Animation animation)
        {
            Animation = animation;
            animation.Run(this);
        }

        public Android.Views.Animations.Animation Animation { get; set; }

        public virtual void ClearAnimation() => Animation = null;

        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);
    }
}
