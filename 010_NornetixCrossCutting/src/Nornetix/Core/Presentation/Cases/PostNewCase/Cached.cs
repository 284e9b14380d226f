namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    /// <summary>
    /// Reads the origin once, on first access, and returns that value until Invalidate is called.
    /// </summary>
    public class Cached<T> : IScalar<T>
    {
        private readonly IScalar<T> origin;
        private bool hasValue;
        private T value;

        public Cached(IScalar<T> origin)
        {
            this.origin = origin;
        }

        public T Value
        {
            get
            {
                if (!hasValue)
                {
                    value = origin.Value;
                    hasValue = true;
                }

                return value;
            }
        }

        public void Invalidate()
        {
            hasValue = false;
            value = default;
        }
    }
}
