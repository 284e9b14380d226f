// Stand-in of Android for this project: android.view.ContextThemeWrapper, a context with a theme.
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() : base((Context)null)
        {
        }

        public ContextThemeWrapper(Context @base, int themeResId) : base(@base) => ThemeResId = themeResId;

        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int ThemeResId { get; private set; }

        /// <summary>
        /// Only stores the id; Android's also applies that theme's styles.
        /// </summary>
        public virtual void SetTheme(int resid) => ThemeResId = resid;
    }
}
