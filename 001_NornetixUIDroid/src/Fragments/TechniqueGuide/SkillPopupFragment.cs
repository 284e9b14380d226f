using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Controls.ContentPopUps;

namespace Nornetix.UI.Droid.Fragments.TechniqueGuide
{
    /// <summary>
    /// A pop-up of a skill's bottom bar item: its title, what the skill offers there (filled by the
    /// skill's screen), and Close. What the filling binds is released when the pop-up's view goes.
    /// </summary>
    public class SkillPopupFragment : AndroidX.Fragment.App.Fragment, IPopUpFragment
    {
        private readonly string title;
        private readonly Action<LinearLayout, Bindings> fill;
        private readonly Bindings bindings = new Bindings();

        public SkillPopupFragment()
        {
        }

        public SkillPopupFragment(string title, Action<LinearLayout, Bindings> fill)
        {
            this.title = title;
            this.fill = fill;
        }

        public AndroidX.Fragment.App.Fragment Self => this;

        public Action OnClose { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            root.AddView(new TextView(Context) { Text = title });

            var content = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            root.AddView(content);
            fill?.Invoke(content, bindings);

            var close = new Button(Context) { Text = GetString(Resource.String.skill_close) };
            close.Click += (sender, e) => OnClose?.Invoke();
            root.AddView(close);

            var scroll = new ScrollView(Context);
            scroll.AddView(root);
            return scroll;
        }

        public override void OnDestroyView()
        {
            bindings.Clear();
            base.OnDestroyView();
        }
    }
}
