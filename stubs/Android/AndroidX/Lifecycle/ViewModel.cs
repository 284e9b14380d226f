// Stand-in of Android for this project: androidx.lifecycle's ViewModel, its store, its owner and
// ViewModelProvider, which keeps one view model of each class in an owner's store. A view model
// taking a SavedStateHandle gets one.
namespace AndroidX.Lifecycle
{
    public abstract class ViewModel : Java.Lang.Object
    {
        protected virtual void OnCleared()
        {
        }

        internal void Clear() => OnCleared();
    }

    public class ViewModelStore : Java.Lang.Object
    {
        internal readonly Dictionary<string, ViewModel> Models = new();

        public void Clear()
        {
            foreach (var model in Models.Values.ToList())
                model.Clear();
            Models.Clear();
        }
    }

    public interface IViewModelStoreOwner : Android.Runtime.IJavaObject
    {
        ViewModelStore ViewModelStore { get; }
    }

    public class ViewModelProvider : Java.Lang.Object
    {
        readonly ViewModelStore store;
        readonly IFactory factory;

        public ViewModelProvider(IViewModelStoreOwner owner) : this(owner.ViewModelStore, null)
        {
        }

        public ViewModelProvider(IViewModelStoreOwner owner, IFactory factory) : this(owner.ViewModelStore, factory)
        {
        }

        public ViewModelProvider(ViewModelStore store, IFactory factory)
        {
            this.store = store;
            this.factory = factory;
        }

        public Java.Lang.Object Get(Java.Lang.Class modelClass) => Get(modelClass.Type.FullName, modelClass);

        public Java.Lang.Object Get(string key, Java.Lang.Class modelClass)
        {
            if (store.Models.TryGetValue(key, out var existing) && modelClass.IsInstance(existing))
                return existing;
            var model = (ViewModel)(factory?.Create(modelClass) ?? Create(modelClass.Type));
            // Replacing a model under the same key does not clear the old one here, unlike
            // AndroidX, whose store calls the old model's OnCleared.
            store.Models[key] = model;
            return model;
        }

        static object Create(Type type)
        {
            var withHandle = type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, new[] { typeof(SavedStateHandle) });
            return withHandle != null ? withHandle.Invoke(new object[] { new SavedStateHandle() }) : Activator.CreateInstance(type, true);
        }

        public interface IFactory : Android.Runtime.IJavaObject
        {
            Java.Lang.Object Create(Java.Lang.Class modelClass);
        }
    }
}
