// Stand-in of the MvvmLight Android bindings for this project: SetBinding on any object.
using System.Linq.Expressions;

namespace GalaSoft.MvvmLight.Helpers
{
    public static class BindingExtensions
    {
        public static Binding<TSource, TSource> SetBinding<TSource>(this object source, Expression<Func<TSource>> sourcePropertyExpression,
            BindingMode mode = BindingMode.Default, TSource fallbackValue = default, TSource targetNullValue = default)
            => new Binding<TSource, TSource>(source, sourcePropertyExpression, null, null, mode, fallbackValue, targetNullValue);

        public static Binding<TSource, TTarget> SetBinding<TSource, TTarget>(this object source, Expression<Func<TSource>> sourcePropertyExpression,
            Expression<Func<TTarget>> targetPropertyExpression = null, BindingMode mode = BindingMode.Default, TSource fallbackValue = default, TSource targetNullValue = default)
            => new Binding<TSource, TTarget>(source, sourcePropertyExpression, null, targetPropertyExpression, mode, fallbackValue, targetNullValue);
    }
}
