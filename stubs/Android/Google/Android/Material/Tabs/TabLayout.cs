// Stand-in of Android for this project: com.google.android.material.tabs.TabLayout, a row of tabs;
// selecting one (Tab.Select) tells the listeners which tab was unselected, selected or reselected.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Tabs
{
    public class TabLayout : HorizontalScrollView
    {
        public const int ModeScrollable = 0;
        public const int ModeFixed = 1;
        public const int ModeAuto = 2;
        public const int GravityFill = 0;
        public const int GravityCenter = 1;
        public const int GravityStart = 2;

        /// <summary>
        /// Tabs live only in this list. No tab views are created or drawn, unlike Material's
        /// TabLayout.
        /// </summary>
        readonly List<Tab> tabs = new();
        readonly List<IOnTabSelectedListener> listeners = new();

        public TabLayout(Context context) : base(context)
        {
        }

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected TabLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public event EventHandler<TabUnselectedEventArgs> TabUnselected;

        public event EventHandler<TabReselectedEventArgs> TabReselected;

        public int TabCount => tabs.Count;

        public int SelectedTabPosition => tabs.FindIndex(t => t.IsSelected);

        /// <summary>
        /// TabMode, TabGravity and TabIndicatorFullWidth are only stored and change no layout here.
        /// </summary>
        public int TabMode { get; set; } = ModeFixed;

        public int TabGravity { get; set; } = GravityFill;

        public bool TabIndicatorFullWidth { get; set; } = true;

        public Tab NewTab() => new Tab(this);

        public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;

        public void AddTab(Tab tab) => AddTab(tab, tabs.Count == 0);

        public void AddTab(Tab tab, bool setSelected) => AddTab(tab, tabs.Count, setSelected);

        public void AddTab(Tab tab, int position, bool setSelected)
        {
            tabs.Insert(position, tab);
            if (setSelected)
                SelectTab(tab);
        }

        /// <summary>
        /// Removing the selected tab neither selects another tab nor tells listeners. Material's
        /// TabLayout selects the previous tab, or none, at that point.
        /// </summary>
        public void RemoveTab(Tab tab) => tabs.Remove(tab);

        public void RemoveTabAt(int position) => tabs.RemoveAt(position);

        public void RemoveAllTabs() => tabs.Clear();

        public void AddOnTabSelectedListener(IOnTabSelectedListener listener) => listeners.Add(listener);

        public void RemoveOnTabSelectedListener(IOnTabSelectedListener listener) => listeners.Remove(listener);

        public void ClearOnTabSelectedListeners() => listeners.Clear();

        /// <summary>
        /// These three setters have empty bodies, so the indicator color, text colors and scroll
        /// position never change.
        /// </summary>
        public void SetSelectedTabIndicatorColor(int color)
        {
        }

        public void SetTabTextColors(int normalColor, int selectedColor)
        {
        }

        public void SetScrollPosition(int position, float positionOffset, bool updateSelectedText)
        {
        }

        public void SelectTab(Tab tab)
        {
            var current = tabs.FirstOrDefault(t => t.IsSelected);
            if (current == tab)
            {
                foreach (var listener in listeners.ToList())
                    listener.OnTabReselected(tab);
                TabReselected?.Invoke(this, new TabReselectedEventArgs(tab));
                return;
            }
            if (current != null)
            {
                current.IsSelected = false;
                foreach (var listener in listeners.ToList())
                    listener.OnTabUnselected(current);
                TabUnselected?.Invoke(this, new TabUnselectedEventArgs(current));
            }
            if (tab == null)
                return;
            tab.IsSelected = true;
            foreach (var listener in listeners.ToList())
                listener.OnTabSelected(tab);
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
        }

        public class Tab : Java.Lang.Object
        {
            internal Tab(TabLayout parent) => Parent = parent;

            public TabLayout Parent { get; }

            public bool IsSelected { get; internal set; }

            public int Position => Parent.tabs.IndexOf(this);

            public string Text { get; private set; }

            public Drawable Icon { get; private set; }

            public View CustomView { get; private set; }

            public Java.Lang.Object Tag { get; private set; }

            public string ContentDescription { get; private set; }

            public Tab SetText(string text)
            {
                Text = text;
                return this;
            }

            public Tab SetText(int resId) => SetText(Parent.Context.GetString(resId));

            public Tab SetIcon(Drawable icon)
            {
                Icon = icon;
                return this;
            }

            public Tab SetIcon(int resId) => SetIcon(Parent.Context.Resources.GetDrawable(resId));

            public Tab SetCustomView(View view)
            {
                CustomView = view;
                return this;
            }

            public Tab SetCustomView(int resId) => SetCustomView(LayoutInflater.From(Parent.Context).Inflate(resId, null));

            public Tab SetTag(Java.Lang.Object tag)
            {
                Tag = tag;
                return this;
            }

            public Tab SetContentDescription(string contentDesc)
            {
                ContentDescription = contentDesc;
                return this;
            }

            public void Select() => Parent.SelectTab(this);
        }

        public interface IOnTabSelectedListener : IJavaObject
        {
            void OnTabSelected(Tab tab);

            void OnTabUnselected(Tab tab);

            void OnTabReselected(Tab tab);
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab) => Tab = tab;

            public Tab Tab { get; }
        }

        public class TabUnselectedEventArgs : EventArgs
        {
            public TabUnselectedEventArgs(Tab tab) => Tab = tab;

            public Tab Tab { get; }
        }

        public class TabReselectedEventArgs : EventArgs
        {
            public TabReselectedEventArgs(Tab tab) => Tab = tab;

            public Tab Tab { get; }
        }
    }
}
