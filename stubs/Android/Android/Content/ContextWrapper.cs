// Stand-in of Android for this project: android.content.ContextWrapper, a context that hands on to its base context.
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
    public partial class ContextWrapper : Context
    {
        public ContextWrapper(Context @base) => BaseContext = @base;

        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Context BaseContext { get; private set; }

        protected virtual void AttachBaseContext(Context @base) => BaseContext = @base;

        /// <summary>
        /// With no base context these fall back to Context's defaults. On Android a null base
        /// context throws.
        /// </summary>
        public override Resources Resources => BaseContext?.Resources ?? base.Resources;

        public override Context ApplicationContext => BaseContext?.ApplicationContext ?? base.ApplicationContext;

        public override Java.Lang.Object GetSystemService(string name) => BaseContext?.GetSystemService(name) ?? base.GetSystemService(name);
    }
}
