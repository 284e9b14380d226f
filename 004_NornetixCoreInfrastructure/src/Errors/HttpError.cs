/*
 * Error body with a code, a message, and lists of error messages grouped by key.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Infrastructure.Errors
{
    public class HttpError
	{
		public string Code { get; set; }
        public string Message { get; set; }
        public IDictionary<string, IList<string>> Errors { get; set; }
    }
}
