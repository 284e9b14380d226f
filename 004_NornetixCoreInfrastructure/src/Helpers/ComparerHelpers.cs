/*
 * Builds an IEqualityComparer from two delegates, so LINQ and dictionaries can use inline equality
 * and hashing. The delegates must agree: items that compare equal need equal hash codes, or
 * hash-based collections will treat them as different.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Infrastructure.Helpers
{
    public static class ComparerHelpers
    {
		public static IEqualityComparer<T> FromLinq<T>(Func<T, T, bool> equals, Func<T, int> getHashCode)
		{
			return new LinqComparer<T> (equals, getHashCode);
		}

		private class LinqComparer<T> : IEqualityComparer<T>
		{
			private Func<T, T, bool> _equals;
			private Func<T, int> _getHashCode;

			public LinqComparer(Func<T, T, bool> equals, Func<T, int> getHashCode)
			{
				_equals = equals;
				_getHashCode = getHashCode;
			}

			public bool Equals(T x, T y)
			{
				return _equals(x, y);
			}

			public int GetHashCode(T obj)
			{
				return _getHashCode(obj);
			}
		}
    }
}
