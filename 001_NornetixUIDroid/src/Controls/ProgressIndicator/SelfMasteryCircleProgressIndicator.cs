using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Controls.ProgressIndicator;

/// <summary>
/// The self-mastery circle of a step: a tap opens it (OnOpen), moves the self progress bound to
/// Circle to its next value and closes it again (OnClose, told whether the value changed). A mark at the top
/// right shows when the step is tagged.
/// </summary>
public class SelfMasteryCircleProgressIndicator : FrameLayout
{
    private View tagMark;

    protected SelfMasteryCircleProgressIndicator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    public SelfMasteryCircleProgressIndicator(Context context) : base(context)
    {
        Initialize(context);
    }

    public SelfMasteryCircleProgressIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
    {
        Initialize(context);
    }

    private void Initialize(Context context)
    {
        Circle = new ExtendedCircleProgressIndicator(context);
        AddView(Circle, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        tagMark = new View(context) { Visibility = ViewStates.Gone };
        tagMark.SetBackgroundColor(Color.ParseColor("#4571A7"));
        AddView(tagMark, new LayoutParams(8.Dp().Px, 8.Dp().Px, GravityFlags.Top | GravityFlags.Right));
        Click += (_, _) =>
        {
            var model = Circle.Model;
            OnOpen?.Invoke();
            var before = model?.Value;
            model?.ExecuteNext();
            OnClose?.Invoke(model != null && model.Value != before);
        };
    }

    public ExtendedCircleProgressIndicator Circle { get; private set; }

    public Action OnOpen { get; set; }

    public Action<bool> OnClose { get; set; }

    public void SetProgressType(ProgressType type) => Circle.SetProgress(Circle.Progress, type);

    /// <summary>
    /// Shows the tag mark while the step is tagged, until detached.
    /// </summary>
    public IBinding Bind(RemoteProperty<bool> isTagged)
    {
        void Show() => tagMark.Visibility = isTagged.Value == true ? ViewStates.Visible : ViewStates.Gone;
        Show();
        PropertyChangedEventHandler handler = (_, _) => Show();
        isTagged.PropertyChanged += handler;
        return new GenericBinding(() => isTagged.PropertyChanged -= handler);
    }
}
