#nullable enable

using System;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Groups
{
    /// <summary>
    /// Keeps a tree in step with a flat collection: each item becomes the node Transform gives (none
    /// when null), rebuilt on every change of the collection.
    /// </summary>
    public abstract class DynamicCollectionTreeBridge<T> : IDisposable
    {
        private readonly IDynamicCollection<T> collection;

        protected DynamicCollectionTreeBridge(IDynamicCollection<T> collection)
        {
            this.collection = collection;
            this.collection.Changed += OnCollectionChanged;
            Rebuild();
        }

        public Tree Tree { get; } = new Tree();

        public Action? OnTreeUpdated { get; set; }

        protected abstract Node? Transform(T item);

        private void OnCollectionChanged(object? sender, CollectionChangeEventArgs e)
        {
            // Will* events come before the items change; the tree follows the change itself.
            if (e.PreChange)
            {
                return;
            }

            Rebuild();
            OnTreeUpdated?.Invoke();
        }

        private void Rebuild()
        {
            Tree.Children.Clear();
            foreach (var item in collection)
            {
                if (Transform(item) is { } node)
                {
                    Tree.Children.AddNode(node);
                }
            }
        }

        public void Dispose()
        {
            collection.Changed -= OnCollectionChanged;
        }
    }
}
