using System;
using System.Reflection;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Services
{
    /// <summary>
    /// The fragment or activity a ViewModelHelper serves: its lifecycle, its view model store, its
    /// arguments and the model instances it supplies.
    /// </summary>
    public abstract class ModelComponent
    {
        /// <summary>
        /// Extra of the host activity's intent that numbers the activity for kept-alive models.
        /// </summary>
        public const string ActivityIndexKey = "activity_index";

        protected ModelComponent(Java.Lang.Object owner)
        {
            Owner = owner;
        }

        protected Java.Lang.Object Owner { get; }

        public ILifecycleOwner LifecycleOwner => (ILifecycleOwner)Owner;

        public IViewModelStoreOwner ModelStoreOwner => (IViewModelStoreOwner)Owner;

        public ModelRunStrategy RunStrategy { get; } = new ModelRunStrategy();

        public bool KeepModelAlive() => Owner.GetType().GetCustomAttribute<KeepModelAliveAttribute>() != null;

        public abstract int GetActivityIndex();

        /// <summary>
        /// The component's own index, kept in its view model store, so it stays the same across
        /// recreation.
        /// </summary>
        public Guid GetFragmentIndex()
        {
            var container = (GuidContainer)new ViewModelProvider(ModelStoreOwner).Get(Java.Lang.Class.FromType(typeof(GuidContainer)));
            var index = container.Get();

            if (index == null)
            {
                index = Guid.NewGuid();
                container.Set(index.Value);
            }

            return index.Value;
        }

        public T GetModelInstance<T>() where T : Core.Presentation.ViewModel => (Owner as IViewModelProvider<T>)?.GetModelInstance();

        public T CreateModelInstance<T>() where T : Core.Presentation.ViewModel => (Owner as IViewModelHost<T>)?.CreateModelInstance();

        public abstract bool HasArgument(string key);

        public abstract string GetArgument(string key);
    }

    public class FragmentModelComponent : ModelComponent
    {
        private readonly Fragment fragment;

        public FragmentModelComponent(Fragment fragment) : base(fragment)
        {
            this.fragment = fragment;
        }

        public override int GetActivityIndex() => fragment.Activity?.Intent?.GetIntExtra(ActivityIndexKey, -1) ?? -1;

        public override bool HasArgument(string key) => fragment.Arguments?.ContainsKey(key) ?? false;

        public override string GetArgument(string key) => fragment.Arguments?.GetString(key);
    }

    public class ActivityModelComponent : ModelComponent
    {
        private readonly AndroidX.Activity.ComponentActivity activity;

        public ActivityModelComponent(AndroidX.Activity.ComponentActivity activity) : base(activity)
        {
            this.activity = activity;
        }

        public override int GetActivityIndex() => activity.Intent?.GetIntExtra(ActivityIndexKey, -1) ?? -1;

        public override bool HasArgument(string key) => activity.Intent?.HasExtra(key) ?? false;

        public override string GetArgument(string key) => activity.Intent?.GetStringExtra(key);
    }

    /// <summary>
    /// Runs the view model while its screen is started: started on start, stopped on stop.
    /// </summary>
    public class ModelRunStrategy
    {
        public void OnStart(Func<Core.Presentation.ViewModel> getModel) => getModel().Start();

        public void OnResume(Func<Core.Presentation.ViewModel> getModel)
        {
        }

        public void OnPause(Func<Core.Presentation.ViewModel> getModel)
        {
        }

        public void OnStop(Func<Core.Presentation.ViewModel> getModel) => getModel().Stop();
    }
}
