/*
 * Renders a tree of composite disposables as text: each level shows its item count, followed by
 * its nested composites rendered the same way, each wrapped in extra parentheses.
 */
using System.Linq;
using System.Reactive.Disposables;

using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Common.Reactive
{
	public class SubscriptionsDump
	{
		private readonly CompositeDisposable root;
		public SubscriptionsDump(CompositeDisposable root)
		{
			this.root = root;
		}

		public override string ToString()
		{
			return $"({root.Count}, {(root
				.Where(x => x is CompositeDisposable).Cast<CompositeDisposable>()
				.Select(x => $"({new SubscriptionsDump(x).ToString()})")).JoinStringsWithoutSkipping(" ,")})";
		}
	}
}
