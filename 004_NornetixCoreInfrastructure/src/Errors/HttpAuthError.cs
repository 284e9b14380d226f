/*
 * Holds the error and error_description pair of an authentication error response.
 */
namespace Nornetix.Core.Infrastructure.Errors
{
    public class HttpAuthError
	{
		public string error { get; set; }
		public string error_description { get; set; }
	}
}
