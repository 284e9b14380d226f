/*
 * Ignores its input, even null, and each call returns a new Screen with only the name given at
 * construction set.
 */
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Analytics.Resolving
{
    public class SimpleResolver : IScreenResolver
    {
        private readonly string _name;

        public SimpleResolver(string name)
        {
            _name = name;
        }

        /// <inheritdoc />
        public Screen GetScreen(object obj)
        {
            return new Screen{ Name = _name };
        }
    }
}
