using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.Utils
{
    /// <summary>
    /// A section made only when the when signal gives true (again each time it does); until then it
    /// has no rows and is not ready. The signal's subscription lives in scope.
    /// </summary>
    public class DeferredSectionItems<T> : SectionItems<T>
    {
        private SectionItems<T>? items;

        public DeferredSectionItems(Func<SectionItems<T>> getItems, IObservable<bool> when, CompositeDisposable scope)
        {
            IsReady.OnNext(false);
            when
                .Where(x => x)
                .Subscribe(_ =>
                {
                    items = getItems();
                    IsReady.OnNext(true);
                })
                .InScopeOf(scope);
        }

        public override void Reload()
        {
            items?.Reload();
            base.Reload();
        }

        protected internal override void AppendTo(Node parent)
        {
            items?.AppendTo(parent);
        }
    }
}
