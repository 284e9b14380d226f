// Stand-in of Android for this project: android.view.Menu, MenuItem and MenuInflater: a menu keeps
// its items, each keeps its id, title, icon and state; inflating a menu resource adds its <item>s.
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public interface IMenu : Android.Runtime.IJavaObject
    {
        int Size();

        IMenuItem GetItem(int index);

        IMenuItem FindItem(int id);

        IMenuItem Add(int groupId, int itemId, int order, string title);

        IMenuItem Add(string title);

        void RemoveItem(int id);

        void Clear();
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }

        string TitleFormatted { get; }

        IMenuItem SetTitle(string title);

        IMenuItem SetIcon(int iconRes);

        IMenuItem SetIcon(Drawable icon);

        IMenuItem SetVisible(bool visible);

        IMenuItem SetEnabled(bool enabled);

        IMenuItem SetChecked(bool isChecked);

        IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum);

        bool IsVisible { get; }

        bool IsEnabled { get; }

        bool IsChecked { get; }

        Drawable Icon { get; }
    }

    [Flags]
    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
        WithText = 4,
        CollapseActionView = 8,
    }

    public class Menu : Java.Lang.Object, IMenu
    {
        readonly Context context;
        readonly List<MenuItem> items = new();

        public Menu(Context context) => this.context = context;

        public int Size() => items.Count;

        public IMenuItem GetItem(int index) => items[index];

        public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);

        /// <summary>
        /// groupId and order are ignored, so items keep the order in which they were added, while
        /// Android sorts them by order.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(context, itemId, title);
            items.Add(item);
            return item;
        }

        public IMenuItem Add(string title) => Add(0, 0, 0, title);

        /// <summary>
        /// Removes every item with this id, while Android removes only the first match.
        /// </summary>
        public void RemoveItem(int id) => items.RemoveAll(i => i.ItemId == id);

        public void Clear() => items.Clear();
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        readonly Context context;

        internal MenuItem(Context context, int id, string title)
        {
            this.context = context;
            ItemId = id;
            TitleFormatted = title;
        }

        public int ItemId { get; }

        public string TitleFormatted { get; private set; }

        public bool IsVisible { get; private set; } = true;

        public bool IsEnabled { get; private set; } = true;

        public bool IsChecked { get; private set; }

        public Drawable Icon { get; private set; }

        public IMenuItem SetTitle(string title)
        {
            TitleFormatted = title;
            return this;
        }

        public IMenuItem SetIcon(int iconRes)
        {
            Icon = iconRes == 0 ? null : context.Resources.GetDrawable(iconRes);
            return this;
        }

        public IMenuItem SetIcon(Drawable icon)
        {
            Icon = icon;
            return this;
        }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public IMenuItem SetEnabled(bool enabled)
        {
            IsEnabled = enabled;
            return this;
        }

        public IMenuItem SetChecked(bool isChecked)
        {
            IsChecked = isChecked;
            return this;
        }

        /// <summary>
        /// Ignores the flags and stores nothing.
        /// </summary>
        public IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum) => this;
    }

    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;

        public MenuInflater(Context context) => this.context = context;

        public void Inflate(int menuRes, IMenu menu)
        {
            var file = Android.Content.Res.ResourceTable.FileOf(menuRes);
            // A missing resource is skipped without error, while Android throws
            // Resources.NotFoundException.
            if (file == null)
                return;
            // Every <item>, nested ones included, is added flat to this menu with only its id,
            // title and icon. Groups, submenus and other attributes such as android:visible are
            // not read.
            foreach (var element in System.Xml.Linq.XDocument.Load(file).Descendants("item"))
            {
                var attrs = new Android.Util.XmlAttributeSet(element);
                var id = attrs.GetAttributeResourceValue(Android.Util.XmlAttributeSet.AndroidNs, "id", 0);
                var title = Android.Content.Res.ResourceTable.Value(attrs.GetAttributeValue(Android.Util.XmlAttributeSet.AndroidNs, "title"));
                var item = menu.Add(0, id, 0, title);
                var icon = attrs.GetAttributeResourceValue(Android.Util.XmlAttributeSet.AndroidNs, "icon", 0);
                if (icon != 0)
                    item.SetIcon(icon);
            }
        }
    }
}
