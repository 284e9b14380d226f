// Stand-in of Android for this project: android.content.Intent, what to start (an activity class
// or an action and data) with its extras.
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryAppBrowser = "android.intent.category.APP_BROWSER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";

        Bundle extras;

        public Intent()
        {
        }

        public Intent(string action) => Action = action;

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type) => Component = new ComponentName(packageContext, type);

        public Intent(Context packageContext, Java.Lang.Class cls) : this(packageContext, cls.Type)
        {
        }

        public Intent(Intent o)
        {
            Action = o.Action;
            Data = o.Data;
            Type = o.Type;
            Component = o.Component;
            Flags = o.Flags;
            Selector = o.Selector;
            categories.UnionWith(o.categories);
            if (o.extras != null)
                extras = new Bundle(o.extras);
        }

        public string Action { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public ComponentName Component { get; private set; }

        public ActivityFlags Flags { get; private set; }

        // The intent that picks the activity in this one's place (the browser for a page's address).
        public Intent Selector { get; set; }

        public string DataString => Data?.ToString();

        /// <summary>
        /// Returns the selector intent itself. Android returns a MAIN, LAUNCHER intent that carries
        /// this action and category as its Selector.
        /// </summary>
        public static Intent MakeMainSelectorActivity(string selectorAction, string selectorCategory) => new Intent(selectorAction).AddCategory(selectorCategory);

        readonly HashSet<string> categories = new();

        /// <summary>
        /// Never null here: an empty set when no category was added. Android's GetCategories gives
        /// null then.
        /// </summary>
        public ICollection<string> Categories => categories;

        public Bundle Extras => extras == null ? null : new Bundle(extras);

        Bundle Writable => extras ??= new Bundle();

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        /// <summary>
        /// Keeps any type already set. On Android, SetData clears the type, and only SetDataAndType
        /// sets both.
        /// </summary>
        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        /// <summary>
        /// Keeps any data already set, where Android's SetType clears the data.
        /// </summary>
        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetClass(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
            return this;
        }

        public Intent SetComponent(ComponentName component)
        {
            Component = component;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            categories.Add(category);
            return this;
        }

        public bool HasExtra(string name) => extras?.ContainsKey(name) ?? false;

        public Intent PutExtra(string name, string value)
        {
            Writable.PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            Writable.PutInt(name, value);
            return this;
        }

        public Intent PutExtra(string name, long value)
        {
            Writable.PutLong(name, value);
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            Writable.PutBoolean(name, value);
            return this;
        }

        public Intent PutExtra(string name, double value)
        {
            Writable.PutDouble(name, value);
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            Writable.PutStringArray(name, value);
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            Writable.PutParcelable(name, value);
            return this;
        }

        public Intent PutExtra(string name, Bundle value)
        {
            Writable.PutBundle(name, value);
            return this;
        }

        public Intent PutExtras(Bundle extras)
        {
            Writable.PutAll(extras);
            return this;
        }

        public Intent RemoveExtra(string name)
        {
            extras?.Remove(name);
            return this;
        }

        public string GetStringExtra(string name) => extras?.GetString(name);

        public int GetIntExtra(string name, int defaultValue) => extras?.GetInt(name, defaultValue) ?? defaultValue;

        public long GetLongExtra(string name, long defaultValue) => extras?.GetLong(name, defaultValue) ?? defaultValue;

        public bool GetBooleanExtra(string name, bool defaultValue) => extras?.GetBoolean(name, defaultValue) ?? defaultValue;

        public double GetDoubleExtra(string name, double defaultValue) => extras?.GetDouble(name, defaultValue) ?? defaultValue;

        public string[] GetStringArrayExtra(string name) => extras?.GetStringArray(name);

        public Bundle GetBundleExtra(string name) => extras?.GetBundle(name);

        public Java.Lang.Object GetParcelableExtra(string name) => extras?.GetParcelable(name);

        public static Intent CreateChooser(Intent target, string title) => new Intent("android.intent.action.CHOOSER").PutExtra("android.intent.extra.INTENT", target).PutExtra("android.intent.extra.TITLE", title);

        public int DescribeContents() => 0;

        /// <summary>
        /// Writes the whole intent into the parcel as one parcelable object. Android flattens its
        /// action, data, type, flags, categories and extras field by field.
        /// </summary>
        public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) => dest.WriteParcelable(this, flags);
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x4000000,
        ReorderToFront = 0x20000,
        NoAnimation = 0x10000,
        ClearTask = 0x8000,
    }
}
