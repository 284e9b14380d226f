// Stand-in of Android for this project: java.lang.String, a CharSequence holding a .NET string.
using System.Collections;

namespace Java.Lang
{
    public sealed class String : Object, ICharSequence, IComparable
    {
        readonly string value;

        public String() : this(string.Empty)
        {
        }

        public String(string value) => this.value = value ?? string.Empty;

        public char CharAt(int index) => value[index];

        public int Length() => value.Length;

        public ICharSequence SubSequenceFormatted(int start, int end) => new String(value.Substring(start, end - start));

        public bool IsEmpty => value.Length == 0;

        /// <summary>
        /// A null argument sorts before any string here, where Java's compareTo throws
        /// NullPointerException.
        /// </summary>
        public int CompareTo(object obj) => string.CompareOrdinal(value, obj?.ToString());

        public override string ToString() => value;

        public override bool Equals(object obj) => obj is String other && other.value == value;

        public override int GetHashCode() => value.GetHashCode();

        public IEnumerator<char> GetEnumerator() => value.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public static implicit operator String(string value) => value == null ? null : new String(value);

        public static implicit operator string(String value) => value?.value;
    }
}
