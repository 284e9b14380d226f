/*
 * Builds a vertical layout in code with the confirmation message and a login button. Clicking the
 * button runs the view model's Login command. The click handler is attached in OnViewCreated and
 * removed in OnDestroyView, because the button field is replaced each time the view is created
 * again.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Account;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Account
{
    /// <summary>
    /// After registration: the confirmation e-mail's notice and Login, which opens the sign-in
    /// screen.
    /// </summary>
    [NavigatableFragment(typeof(ConfirmEmailViewModel))]
    public class ConfirmEmailFragment : BaseViewModelFragment2<ConfirmEmailViewModel>
    {
        private Button login;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            view.AddView(new TextView(Context) { Text = GetString(Resource.String.confirm_email_message) });
            login = new Button(Context) { Text = Localizer.Localize("Login") };
            view.AddView(login);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            login.Click += Login_Click;
        }

        public override void OnDestroyView()
        {
            login.Click -= Login_Click;
            base.OnDestroyView();
        }

        private void Login_Click(object sender, System.EventArgs e)
        {
            // Passes null as the command parameter; what happens next is up to the view model's
            // command.
            ViewModel.Login.Execute(null);
        }
    }
}
