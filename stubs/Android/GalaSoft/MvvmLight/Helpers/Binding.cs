// Stand-in of the MvvmLight Android bindings for this project: a binding between a source
// property and a target (a property, or code to run). A source change is passed to the target
// (with WhenSourceChanges, its code runs, and runs once when given); in two-way mode, the
// target's event passes the target's value back to the source.
using System.Linq.Expressions;
using System.Reflection;

namespace GalaSoft.MvvmLight.Helpers
{
    public abstract class Binding
    {
        public abstract void Detach();

        public object FallbackValue { get; set; }

        public object TargetNullValue { get; set; }
    }

    public class Binding<TSource, TTarget> : Binding
    {
        readonly PropertyPath source;
        readonly PropertyPath target;
        readonly BindingMode mode;
        readonly List<Action> detachTarget = new();
        Func<TSource, TTarget> toTarget;
        Func<TTarget, TSource> toSource;
        Action onSourceUpdate;
        bool updating;
        bool detached;

        public Binding(object source, Expression<Func<TSource>> sourcePropertyExpression, object target = null, Expression<Func<TTarget>> targetPropertyExpression = null,
            BindingMode mode = BindingMode.Default, TSource fallbackValue = default, TSource targetNullValue = default)
        {
            this.source = new PropertyPath(sourcePropertyExpression);
            this.target = targetPropertyExpression == null ? null : new PropertyPath(targetPropertyExpression);
            this.mode = mode;
            FallbackValue = fallbackValue;
            TargetNullValue = targetNullValue;
            if (mode != BindingMode.OneTime)
                this.source.Observe(OnSourceChanged);
            UpdateTarget();
            if (mode == BindingMode.TwoWay && this.target?.Owner is object owner)
            {
                var defaultEvent = this.target.LastName switch
                {
                    "Text" => "TextChanged",
                    "Checked" => "CheckedChange",
                    _ => null,
                };
                if (defaultEvent != null && owner.GetType().GetEvent(defaultEvent) != null)
                    ObserveTargetEvent(defaultEvent);
            }
        }

        public event EventHandler ValueChanged;

        public TTarget Value => target != null && target.TryGetValue(out var value) ? (TTarget)value : Convert(SourceValue);

        TSource SourceValue
        {
            get
            {
                try
                {
                    return source.TryGetValue(out var value) ? value == null ? (TSource)TargetNullValue : (TSource)value : (TSource)FallbackValue;
                }
                catch (NullReferenceException)
                {
                    return (TSource)FallbackValue;
                }
            }
        }

        TTarget Convert(TSource value)
        {
            if (toTarget != null)
                return toTarget(value);
            return value is TTarget same ? same : default;
        }

        void OnSourceChanged()
        {
            UpdateTarget();
            onSourceUpdate?.Invoke();
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        void UpdateTarget()
        {
            if (target == null || updating || detached)
                return;
            var value = SourceValue;
            if (toTarget == null && value != null && value is not TTarget)
                return;
            updating = true;
            try
            {
                target.SetValue(Convert(value));
            }
            finally
            {
                updating = false;
            }
        }

        void UpdateSource()
        {
            if (target == null || updating || detached || !target.TryGetValue(out var value))
                return;
            updating = true;
            try
            {
                source.SetValue(toSource != null ? toSource((TTarget)value) : value is TSource same ? same : default);
            }
            finally
            {
                updating = false;
            }
        }

        public Binding<TSource, TTarget> WhenSourceChanges(Action callback)
        {
            onSourceUpdate = callback;
            callback?.Invoke();
            return this;
        }

        public Binding<TSource, TTarget> ConvertSourceToTarget(Func<TSource, TTarget> convert)
        {
            toTarget = convert;
            UpdateTarget();
            return this;
        }

        public Binding<TSource, TTarget> ConvertTargetToSource(Func<TTarget, TSource> convert)
        {
            toSource = convert;
            return this;
        }

        /// <summary>
        /// With no event name, this stub throws ArgumentException, unlike MvvmLight on Android,
        /// which uses the default event of an EditText (TextChanged) or CompoundButton
        /// (CheckedChange) target.
        /// </summary>
        public Binding<TSource, TTarget> ObserveTargetEvent(string eventName = null) => Observe(eventName);

        public Binding<TSource, TTarget> ObserveTargetEvent<TEventArgs>(string eventName = null) where TEventArgs : EventArgs => Observe(eventName);

        public Binding<TSource, TTarget> UpdateSourceTrigger(string eventName = null) => Observe(eventName);

        Binding<TSource, TTarget> Observe(string eventName)
        {
            var owner = target?.Owner;
            var info = owner?.GetType().GetEvent(eventName ?? string.Empty, BindingFlags.Instance | BindingFlags.Public)
                ?? throw new ArgumentException($"Event {eventName} not found on the binding's target");
            var args = info.EventHandlerType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            var call = Expression.Call(Expression.Constant(this), typeof(Binding<TSource, TTarget>).GetMethod(nameof(UpdateSource), BindingFlags.Instance | BindingFlags.NonPublic));
            var handler = Expression.Lambda(info.EventHandlerType, call, args).Compile();
            info.AddEventHandler(owner, handler);
            detachTarget.Add(() => info.RemoveEventHandler(owner, handler));
            return this;
        }

        public override void Detach()
        {
            detached = true;
            source.Unsubscribe();
            foreach (var detach in detachTarget)
                detach();
            detachTarget.Clear();
        }
    }
}
