using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.Utils
{
    /// <summary>
    /// One row per view model of a list, each made from the same template. The list is read again
    /// on Reload; rows already made are kept and bound to the new view models, each in a scope of
    /// its own that a rebind disposes.
    /// </summary>
    public class SimilarItems<T> : SectionItems<T>
    {
        private Func<IEnumerable<T>> rows = Enumerable.Empty<T>;
        private T[]? current;

        public Template<TView> WithTemplate<TView>(Func<TView> template) where TView : T
            => new(this, template);

        public override void Reload()
        {
            current = null;
            base.Reload();
        }

        protected internal override void AppendTo(Node parent)
        {
            current ??= rows().ToArray();
            foreach (var row in current)
                parent.Children.Add(new Node { Data = row, NodeType = SectionNodeType.Row });
        }

        public class Template<TView> where TView : T
        {
            private readonly SimilarItems<T> owner;
            private readonly Func<TView> template;
            private readonly List<(TView View, CompositeDisposable Scope)> made = new();

            public Template(SimilarItems<T> owner, Func<TView> template)
            {
                this.owner = owner;
                this.template = template;
            }

            /// <summary>
            /// source gives the view models each time the rows are made; bind gets a row, its view
            /// model and that row's scope.
            /// </summary>
            public SimilarItems<T> BindWith<TViewModel>(Func<TViewModel[]> source, Action<(TView, TViewModel, CompositeDisposable)> bind)
            {
                owner.rows = () => Bind(source(), bind);
                return owner;
            }

            private IEnumerable<T> Bind<TViewModel>(TViewModel[] viewModels, Action<(TView, TViewModel, CompositeDisposable)> bind)
            {
                while (made.Count > viewModels.Length)
                {
                    made[made.Count - 1].Scope.Dispose();
                    made.RemoveAt(made.Count - 1);
                }

                for (var i = 0; i < viewModels.Length; i++)
                {
                    if (i < made.Count)
                        made[i].Scope.Dispose();
                    var row = (View: i < made.Count ? made[i].View : template(), Scope: new CompositeDisposable());
                    if (i < made.Count)
                        made[i] = row;
                    else
                        made.Add(row);
                    bind((row.View, viewModels[i], row.Scope));
                }

                return made.Select(x => (T)x.View).ToArray();
            }
        }
    }
}
