// Stand-in of Android for this project: android.text.Editable, text that can be changed.
using Java.Lang;

namespace Android.Text
{
    public interface IEditable : ISpannable, IAppendable
    {
        IEditable Insert(int where, ICharSequence text);

        IEditable Delete(int st, int en);

        IEditable Replace(int st, int en, ICharSequence text);

        void Clear();

        void ClearSpans();
    }
}
