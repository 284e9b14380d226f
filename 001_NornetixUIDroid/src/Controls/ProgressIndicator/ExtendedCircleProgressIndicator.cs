using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Mastery;

namespace Nornetix.UI.Droid.Controls.ProgressIndicator;

/// <summary>
/// A circular progress of a kind of progress (ProgressType), showing the value in percent or,
/// with ShowDrawable, the icon instead.
/// </summary>
public class ExtendedCircleProgressIndicator : FrameLayout
{
    private const float DefaultSize = 40f;

    private ProgressItem item;
    private ImageView icon;
    private bool showDrawable;

    protected ExtendedCircleProgressIndicator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    public ExtendedCircleProgressIndicator(Context context) : base(context)
    {
        Initialize(context);
    }

    public ExtendedCircleProgressIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
    {
        Initialize(context);
    }

    private void Initialize(Context context)
    {
        item = new ProgressItem(context, DefaultSize, 0);
        item.Fill(this);
        icon = new ImageView(context) { Visibility = ViewStates.Gone };
        AddView(icon, new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Center));
    }

    public ProgressType ProgressType { get; private set; }

    public int Progress => item.Progress;

    /// <summary>
    /// The self progress shown while bound.
    /// </summary>
    public SelfProgressModel Model { get; private set; }

    public bool ShowDrawable
    {
        get => showDrawable;
        set
        {
            showDrawable = value;
            icon.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            item.ValueLabel.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
        }
    }

    public Drawable ProgressIconDrawable
    {
        get => icon.Drawable;
        set => icon.SetImageDrawable(value);
    }

    public void SetProgress(int value, ProgressType type)
    {
        ProgressType = type;
        item.Progress = value;
    }

    /// <summary>
    /// No value gives the indicator the noValueVisibility; a value shows it, changed by transform
    /// when one is given.
    /// </summary>
    public void SetProgress(int? value, ProgressType type, Func<int, int> transform, ViewStates noValueVisibility)
    {
        if (value == null)
        {
            Visibility = noValueVisibility;
            return;
        }

        Visibility = ViewStates.Visible;
        SetProgress(transform?.Invoke(value.Value) ?? value.Value, type);
    }

    /// <summary>
    /// Shows the model's value and follows it until detached.
    /// </summary>
    public IBinding Bind(SelfProgressModel model)
    {
        Model = model;
        SetProgress(model.Value, ProgressType);
        PropertyChangedEventHandler handler = (_, args) =>
        {
            if (args.PropertyName == nameof(SelfProgressModel.Value))
                SetProgress(model.Value, ProgressType);
        };
        model.PropertyChanged += handler;
        return new GenericBinding(() =>
        {
            model.PropertyChanged -= handler;
            Model = null;
        });
    }
}
