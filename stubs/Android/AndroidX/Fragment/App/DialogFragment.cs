// Stand-in of Android for this project: androidx.fragment.app.DialogFragment, a fragment shown in
// a dialog: its view goes into the dialog (OnCreateDialog), shown while the fragment is started.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        public const int StyleNormal = 0;
        public const int StyleNoTitle = 1;
        public const int StyleNoFrame = 2;
        public const int StyleNoInput = 3;

        bool dismissed;

        public DialogFragment()
        {
        }

        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Dialog Dialog { get; private set; }

        public bool ShowsDialog { get; set; } = true;

        /// <summary>
        /// Only read when the dialog is made; the library's SetCancelable also updates a dialog
        /// already shown.
        /// </summary>
        public bool Cancelable { get; set; } = true;

        public int Theme { get; private set; }

        public int Style { get; private set; }

        public void SetStyle(int style, int theme)
        {
            // Style is only stored and never applied; the library uses it to set up the dialog
            // window.
            Style = style;
            Theme = theme;
        }

        public Dialog RequireDialog() => Dialog ?? throw new Java.Lang.IllegalStateException($"DialogFragment {this} does not have a Dialog.");

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(RequireContext(), Theme);

        public virtual void Show(FragmentManager manager, string tag)
        {
            dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual int Show(FragmentTransaction transaction, string tag)
        {
            dismissed = false;
            return transaction.Add(this, tag).Commit();
        }

        /// <summary>
        /// Same as Show; the library commits at once.
        /// </summary>
        public void ShowNow(FragmentManager manager, string tag) => Show(manager, tag);

        public virtual void Dismiss()
        {
            if (dismissed)
                return;
            dismissed = true;
            Dialog?.Dismiss();
            ParentFragmentManager?.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }

        public virtual void DismissAllowingStateLoss() => Dismiss();

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!dismissed)
                Dismiss();
        }

        internal override View PerformCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.PerformCreateView(inflater, container, savedInstanceState);
            if (!ShowsDialog)
                return view;
            Dialog = OnCreateDialog(savedInstanceState);
            Dialog.SetCancelable(Cancelable);
            Dialog.SetOnCancelListener(this);
            Dialog.SetOnDismissListener(this);
            if (view != null)
                Dialog.SetContentView(view);
            return view;
        }

        public override void OnStart()
        {
            base.OnStart();
            Dialog?.Show();
        }

        public override void OnStop()
        {
            base.OnStop();
            if (Dialog?.IsShowing == true)
                Dialog.Hide();
        }

        internal override void PerformDestroyView()
        {
            if (Dialog != null)
            {
                Dialog.SetOnDismissListener(null);
                Dialog.Dismiss();
                Dialog = null;
            }
        }
    }
}
