namespace Nornetix.Core.BusinessLogic
{
    public static class FunctionalExtensions
    {
        /// <summary>
        /// Passes the value through a function, so a step can be chained onto an expression.
        /// </summary>
        public static TResult That<T, TResult>(this T self, Func<T, TResult> func)
        {
            return func(self);
        }
    }
}
