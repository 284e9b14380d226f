// Stand-in of Android for this project: java.lang.CharSequence, text that may carry spans.
namespace Java.Lang
{
    public interface ICharSequence : Android.Runtime.IJavaObject, IEnumerable<char>
    {
        char CharAt(int index);

        int Length();

        ICharSequence SubSequenceFormatted(int start, int end);

        string ToString();
    }
}
