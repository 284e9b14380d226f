/*
 * Counts the disposables in a tree of composites: each composite adds its own Count, then its
 * nested composites add theirs, so a root of two items, one of them a composite of three, gives 5.
 */
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Common.Reactive
{
	public class SubscriptionCountRecursive
	{
		private readonly CompositeDisposable root;
		public SubscriptionCountRecursive(CompositeDisposable root)
		{
			this.root = root;
		}

		private int count;

		public int Count()
		{
			count = 0;
			Count(root);
			return count;
		}

		private void Count(CompositeDisposable s)
		{
			count += s.Count;
			foreach (var d in s)
			{
				if (d is CompositeDisposable cd)
				{
					Count(cd);
				}
			}
		}
	}
}
