/*
 * Resolves and caches the view model for an activity or fragment, and forwards lifecycle events to
 * the component's RunStrategy. The ViewModel getter tries several sources in order. First the
 * ViewModelContainer of the component's store owner, then, when keep-alive applies,
 * ViewModelsStackOfHeaps keyed by activity and fragment index. Next it asks the component, and
 * last it builds a model from the component's arguments. The resolved model is then registered in
 * the container and, under keep-alive, pushed onto the stack.
 */
using System;
using System.Runtime.InteropServices;
using Android.Runtime;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Nornetix.Core;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Serialization;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Logging;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Services;

namespace Nornetix.UI.Droid
{
    public class ViewModelHelper<TViewModel> : Java.Lang.Object, IDefaultLifecycleObserver where TViewModel : Core.Presentation.ViewModel
    {
        /// <summary>
        /// Left false, so a component without an activity index is only logged, not rejected.
        /// </summary>
        private bool failFast = false;

        private const string ParametersKey = "viewmodel.parameters";
        private const string IgnoreParametersKey = "viewmodel.ignore.parameters";
        private const string TypeKey = "viewmodel.type";
        private const string ParametersByRefKey = "viewmodel.parameters.reference";

        private readonly ModelComponent component;

        private TViewModel model;

        /// <summary>
        /// Set by SetParametersReference, or taken once from ParametersClipboard in
        /// CreateModelInstance.
        /// </summary>
        private object reference;

        public ViewModelHelper(Fragment fragment) : this(new FragmentModelComponent(fragment))
        {
        }

        public ViewModelHelper(AndroidX.Activity.ComponentActivity activity) : this(new ActivityModelComponent(activity))
        {
        }

        public ViewModelHelper(ModelComponent component)
        {
            this.component = component;

            // Registered at construction, so the lifecycle callbacks below can resolve the model
            // at the first start or resume.
            this.component.LifecycleOwner.Lifecycle.AddObserver(this);
        }

        /// <summary>
        /// Keep-alive needs both the component's opt-in and a real activity index; -1 means the
        /// component has none.
        /// </summary>
        private bool ShouldKeepModelAlive => component.KeepModelAlive() && component.GetActivityIndex() != -1;

        private int ActivityIndex
        {
            get
            {
                // -1 is still returned after logging, so callers receive the unsupported value.
                int activityIndex = component.GetActivityIndex();

                if (activityIndex == -1)
                {
                    if (failFast)
                    {
                        throw new RalvatiaException($"Component {component.GetType().Name} does not support activity_index");
                    }
                    else
                    {
                        Activities.Cases.PostNewCase.Utils.CurrentLogger.Instance.Debug($"Component {component.GetType().Name} does not support activity_index");
                    }
                }

                return activityIndex;
            }
        }

        private Guid FragmentIndex => component.GetFragmentIndex();

        public TViewModel ViewModel
        {
            get
            {
                if (model != null)
                {
                    return model;
                }

                // ViewModelProvider returns the same container for the same store owner, which is
                // how a model outlives a configuration change.
                var container = (ViewModelContainer)new ViewModelProvider(component.ModelStoreOwner).Get(Java.Lang.Class.FromType(typeof(ViewModelContainer)));

                model = (TViewModel)container.Model;

                if (model == null)
                {
                    if (ShouldKeepModelAlive)
                    {
                        // The stack now owns the model's life, so the container must not destroy
                        // it when cleared.
                        container.SuppressCleanUp = true;
                        model = ViewModelsStackOfHeaps.Instance.TryGet<TViewModel>(ActivityIndex, FragmentIndex);
                    }

                    if (model == null)
                    {
                        // Order of fallbacks: a model the component already has, then one the
                        // component creates, then one built from arguments.
                        model = component.GetModelInstance<TViewModel>();

                        if (model == null)
                        {
                            model = component.CreateModelInstance<TViewModel>();

                            if (model == null)
                            {
                                model = CreateModelInstance();

                            }
                            
                            if (model == null)
                            {
                                throw new Exception("No model instance returned by CreateModelInstance().");
                            }

                            // A saved payload is applied only to a newly built model; models taken
                            // from the stack or the container keep their own state.
                            if (model is IHasTypedPayload modelWithPayload)
                            {
                                var payload = container.GetModelPayload();
                                if (payload != null)
                                {
                                    modelWithPayload.SetPayload(payload);
                                }
                            }
                        }
                    }
                }

                // Runs once per helper, because later reads return the cached model above.
                container.SetModel(model);

                if (ShouldKeepModelAlive)
                {
                    ViewModelsStackOfHeaps.Instance.Push(ActivityIndex, FragmentIndex, model);
                }

                return model;
            }
        }

        private TViewModel CreateModelInstance()
        {
            // An activity's by-reference parameters come in its intent (a fragment's are handed to it).
            if (reference == null && component.HasArgument(ParametersByRefKey))
            {
                // Extract runs at most once per helper, because reference is non-null afterwards.
                reference = ParametersClipboard.Instance.Extract(component.GetArgument(ParametersByRefKey));
            }

            // A model handed over by reference, made by its opener, is shown as it is.
            if (reference is TViewModel ready)
            {
                return ready;
            }

            var argument = component.GetArgument(TypeKey);
            // With no type argument the model is TViewModel itself; a name that does not resolve
            // throws.
            var modelType = argument != null ? Type.GetType(argument, true) : typeof(TViewModel);

            var viewModel = (TViewModel)ViewModelFactory.Instance.Create(modelType);

            // For an initializer model: a reference wins; the ignore flag skips initialization;
            // otherwise serialized parameters are required. Example: no reference, no ignore flag
            // and no parameters key leads to InvalidOperationException. Models without an
            // initializer are returned as built.
            if (viewModel is IHasInitializer initializer)
            {
                if (reference != null)
                {
                    initializer.Initialize(reference);
                    return viewModel;
                }
                else
                if (!component.HasArgument(IgnoreParametersKey))
                {
                    if (component.HasArgument(ParametersKey))
                    {
                        var parametersJson = component.GetArgument(ParametersKey);
                        var parameters = Serializer.Current.Deserialize(parametersJson);

                        initializer.Initialize(parameters);
                        return viewModel;
                    }
                    else
                    {
                        throw new InvalidOperationException($"No initialization parameters found for IHasInitializer model of type: '{typeof(TViewModel)}'.");
                    }
                }
            }

            return viewModel;
        }

        public void OnCreate(ILifecycleOwner owner)
        {

        }

        public void OnDestroy(ILifecycleOwner owner)
        {

        }

        public void OnPause(ILifecycleOwner owner)
        {
            // The strategy gets the GetModel delegate, not the model, so resolution happens only
            // if the strategy calls it.
            component.RunStrategy.OnPause(GetModel);
        }

        public void OnResume(ILifecycleOwner owner)
        {
            component.RunStrategy.OnResume(GetModel);
        }

        public void OnStart(ILifecycleOwner owner)
        {
            component.RunStrategy.OnStart(GetModel);
        }

        public void OnStop(ILifecycleOwner owner)
        {
            component.RunStrategy.OnStop(GetModel);
        }

        public void SetParametersReference(object reference)
        {
            this.reference = reference;
        }

        private Core.Presentation.ViewModel GetModel()
        {
            return ViewModel;
        }
    }
}
