// Stand-in of Android for this project: android.widget.TextView. It keeps its text (with spans),
// hint, colours and text settings, and tells its text watchers when the text changes.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public partial class TextView : View
    {
        readonly List<ITextWatcher> watchers = new();
        ICharSequence text = new Java.Lang.String(string.Empty);
        ColorStateList textColors = ColorStateList.ValueOf(Color.Black);

        public TextView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Only text, hint, the action in imeOptions, textSize and textColor are read, and a
        /// textColor whose ResourceTable.Value does not start with # is left unapplied, unlike
        /// Android, which also takes colour resources and state lists.
        /// </summary>
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs == null)
                return;
            var value = ResourceTable.Value(attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "text"));
            if (value != null)
                text = new Java.Lang.String(value);
            Hint = ResourceTable.Value(attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "hint"));
            // The keyboard's action key: android:imeOptions="actionSearch" and the like.
            var ime = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "imeOptions")?.Split('|').FirstOrDefault(x => x.StartsWith("action"));
            if (ime != null && Enum.TryParse<Android.Views.InputMethods.ImeAction>(ime["action".Length..], true, out var action))
                ImeOptions = action;
            var size = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "textSize");
            if (size != null)
                TextSize = ResourceTable.Dimension(size, context.Resources.DisplayMetrics);
            var color = ResourceTable.Value(attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "textColor"));
            if (color != null && color.StartsWith("#"))
                SetTextColor(Color.ParseColor(color));
        }

        /// <summary>
        /// defStyleAttr and defStyleRes are ignored here, unlike Android, which styles the view
        /// from them.
        /// </summary>
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
        {
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public virtual string Text
        {
            get => text.ToString();
            set => SetText((ICharSequence)new Java.Lang.String(value ?? string.Empty), BufferType.Normal);
        }

        public ICharSequence TextFormatted
        {
            get => text;
            set => SetText(value, BufferType.Normal);
        }

        public void SetText(string text) => Text = text;

        public void SetText(int resid) => Text = Context.Resources.GetString(resid);

        public void SetText(ICharSequence text, BufferType type) => SetTextCore(text ?? new Java.Lang.String(string.Empty), type);

        public void SetText(string text, BufferType type) => SetTextCore(new Java.Lang.String(text ?? string.Empty), type);

        public void SetText(char[] text, int start, int len) => Text = new string(text, start, len);

        protected virtual void SetTextCore(ICharSequence value, BufferType type)
        {
            var old = text;
            foreach (var watcher in watchers.ToList())
                watcher.BeforeTextChanged(old, 0, old.Length(), value.Length());
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old.ToString(), 0, old.Length(), value.Length()));
            // A Spannable buffer type keeps the value as given; Android wraps it in a spannable
            // through the factory.
            text = type == BufferType.Editable && value is not IEditable ? new SpannableStringBuilder(value) : value;
            foreach (var watcher in watchers.ToList())
                watcher.OnTextChanged(text, 0, old.Length(), text.Length());
            OnTextChanged(text, 0, old.Length(), text.Length());
            TextChanged?.Invoke(this, new TextChangedEventArgs(text.ToString(), 0, old.Length(), text.Length()));
            var editable = text as IEditable;
            foreach (var watcher in watchers.ToList())
                watcher.AfterTextChanged(editable);
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
        }

        protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
        }

        /// <summary>
        /// The text becomes a plain string, so spans are dropped and the buffer type is not
        /// changed. Android instead turns the text into an editable buffer and appends to it, which
        /// keeps the spans.
        /// </summary>
        public void Append(string text) => Text += text;

        public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);

        public void RemoveTextChangedListener(ITextWatcher watcher) => watchers.Remove(watcher);

        public virtual string Hint
        {
            get => HintFormatted?.ToString();
            set => HintFormatted = value == null ? null : new Java.Lang.String(value);
        }

        public ICharSequence HintFormatted { get; set; }

        public void SetHint(int resid) => Hint = Context.Resources.GetString(resid);

        public ColorStateList TextColors => textColors;

        /// <summary>
        /// This stub always gives the default colour, while Android gives the colour for the view's
        /// current drawable state.
        /// </summary>
        public int CurrentTextColor => textColors.DefaultColor;

        public void SetTextColor(Color color) => textColors = ColorStateList.ValueOf(color);

        public void SetTextColor(ColorStateList colors) => textColors = colors;

        public void SetHintTextColor(Color color) => HintTextColors = ColorStateList.ValueOf(color);

        public ColorStateList HintTextColors { get; private set; }

        /// <summary>
        /// This method and SetTextAppearance do nothing here, while Android applies the link colour
        /// or the style.
        /// </summary>
        public void SetLinkTextColor(Color color)
        {
        }

        public float TextSize { get; set; } = 14f;

        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Context.Resources.DisplayMetrics);

        public Typeface Typeface { get; set; } = Typeface.Default;

        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);

        public void SetTextAppearance(int resId)
        {
        }

        public void SetTextAppearance(Context context, int resId)
        {
        }

        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;

        public virtual int MaxLines { get; set; } = int.MaxValue;

        public int MinLines { get; set; }

        public void SetLines(int lines) => MaxLines = MinLines = lines;

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        /// <summary>
        /// Only MaxLines changes here; Android also sets a single-line transformation and input
        /// type.
        /// </summary>
        public void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;

        public void SetSingleLine() => SetSingleLine(true);

        public TextUtils.TruncateAt Ellipsize { get; set; }

        public int MaxWidth { get; set; } = int.MaxValue;

        public int MaxHeight { get; set; } = int.MaxValue;

        public void SetMaxWidth(int maxPixels) => MaxWidth = maxPixels;

        public void SetMaxHeight(int maxPixels) => MaxHeight = maxPixels;

        public InputTypes InputType { get; set; } = InputTypes.ClassText;

        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }

        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }

        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }

        public SpannableFactory SpannableFactory { get; set; } = SpannableFactory.Instance;

        public bool LinksClickable { get; set; } = true;

        public float LineSpacingExtra { get; private set; }

        public float LineSpacingMultiplier { get; private set; } = 1f;

        public void SetLineSpacing(float add, float mult)
        {
            LineSpacingExtra = add;
            LineSpacingMultiplier = mult;
        }

        /// <summary>
        /// A fixed 1.2 times the text size stands in for the font's metrics. For example, size 14
        /// with multiplier 1 and extra 0 gives 16.8, which rounds up to 17.
        /// </summary>
        public int LineHeight => (int)System.Math.Ceiling(TextSize * 1.2f * LineSpacingMultiplier + LineSpacingExtra);

        public int LineCount => Layout?.LineCount ?? 0;

        public bool IncludeFontPadding { get; private set; } = true;

        public void SetIncludeFontPadding(bool includepad) => IncludeFontPadding = includepad;

        public bool AllCaps { get; private set; }

        public void SetAllCaps(bool allCaps) => AllCaps = allCaps;

        public int PaintFlags { get; set; }

        /// <summary>
        /// A new paint is built on each call, so changes made to it are lost; Android returns the
        /// paint the view draws with.
        /// </summary>
        public TextPaint Paint => new TextPaint { TextSize = TextSize, Color = new Color(CurrentTextColor) };

        /// <summary>
        /// A new layout is built on every read and never null, while Android returns its current
        /// layout, which is null before layout.
        /// </summary>
        public Android.Text.Layout Layout => new StaticLayout(text, Paint, Width, Android.Text.Layout.Alignment.AlignNormal, 1f, 0f, false);

        /// <summary>
        /// Compound drawables and their padding are not added here, unlike Android.
        /// </summary>
        public int TotalPaddingLeft => PaddingLeft;

        public int TotalPaddingTop => PaddingTop;

        public int TotalPaddingRight => PaddingRight;

        public int TotalPaddingBottom => PaddingBottom;

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
            => CompoundDrawables = new[] { left, top, right, bottom };

        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
            => CompoundDrawables = new[] { left, top, right, bottom }.Select(id => id == 0 ? null : Context.Resources.GetDrawable(id)).ToArray();

        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) => SetCompoundDrawablesWithIntrinsicBounds(left, top, right, bottom);

        public Drawable[] CompoundDrawables { get; private set; } = new Drawable[4];

        public int CompoundDrawablePadding { get; set; }

        /// <summary>
        /// With no handler the result is still true, since the args start as handled. Android runs
        /// its default action, such as moving focus on Next, when no listener takes the action.
        /// </summary>
        public bool OnEditorAction(Android.Views.InputMethods.ImeAction actionCode)
        {
            var args = new EditorActionEventArgs(true, actionCode, null);
            EditorAction?.Invoke(this, args);
            return args.Handled;
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }

            public Android.Views.InputMethods.ImeAction ActionId { get; }

            public KeyEvent Event { get; }
        }
    }
}
