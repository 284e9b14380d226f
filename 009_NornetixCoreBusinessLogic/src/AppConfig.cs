/*
 * Supplies the server and site addresses the app calls and links to. The static constructor first
 * assigns the dev values, then overwrites them with the prod values and finally sets Environment
 * to an empty string. As a result, the prod addresses and an empty environment remain unless the
 * shared settings hold BaseUrl or BaseSiteUrl overrides.
 */
namespace Nornetix.Core.BusinessLogic;

public static class AppConfig
{
	private static string Schema = "https";

	public static readonly string BaseUrl;

	public static readonly string ApiVersion = "2.10";

	public static readonly string BaseSiteUrl;

	/// <summary>
	/// BaseSiteUrl ends with a slash, so each page path is appended directly without adding one.
	/// </summary>
	public static string RegistrationUrl => $"{BaseSiteUrl}register";

	public static string ResetPasswordUrl => $"{BaseSiteUrl}password";

	public static string PrivacyPolicyUrl => $"{BaseSiteUrl}privacy?target=app";

	public static string TermsOfUseUrl => $"{BaseSiteUrl}terms?target=app";

	public static readonly string Environment;

	public const string Web2AppHost = "api.app.example";

	[Obsolete("API should return full links to any bucket images")]
	public static readonly string AmazonUploadBucket;

	[Obsolete("API should return full links to any bucket images")]
	public static string AmazonBucketURL => $"{Schema}://{AmazonUploadBucket}/";

	/// <summary>
	/// Assignment order matters here: each later region overwrites the fields set by the earlier
	/// one, and the settings lookups at the end take the last assigned values as their defaults.
	/// </summary>
	static AppConfig()
	{
		#region DEV
		Schema = "https";
		BaseUrl = $"{Schema}://devapi.app.example/";
		BaseSiteUrl = $"{Schema}://dev.site.example/";
		AmazonUploadBucket = "devupload.site.example";
		Environment = "dev";
		#endregion

		#region PROD
		BaseUrl = $"{Schema}://api.app.example/";
		BaseSiteUrl = $"{Schema}://www.site.example/";
		AmazonUploadBucket = "upload.site.example";
		Environment = "prod";
		#endregion

		Environment = string.Empty;

		// The "BaseUrl" setting, when present, points the app at another server, and "BaseSiteUrl" at
		// another site (the pages the app shows from it, such as a member's activity charts).
		BaseUrl = Settings.Instance.Get("BaseUrl", BaseUrl);
		BaseSiteUrl = Settings.Instance.Get("BaseSiteUrl", BaseSiteUrl);
	}
}
