/*
 * Collects the app's feature configuration through a fluent builder. Each Supports… call stores
 * its arguments, replacing any earlier call, and returns the builder so calls can be chained.
 * GetConfiguration copies the stored values into a new ApplicationConfig. App.Initialize passes a
 * builder to its configure callback and keeps the result.
 */
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic;

internal class ApplicationConfig : IApplicationConfig
{
	public IReadOnlyCollection<ItemType> SupportedActivityTypes { get; set; }

	public IReadOnlyCollection<PostType> SupportedPostTypes { get; set; }

	public IReadOnlyCollection<string> SupportedMainSearchTypes { get; set; }

	public IReadOnlyCollection<string> SupportedGroupResources { get; set; }

	public bool SupportsTaggedContent { get; set; }
}

public class ConfigurationBuilder
{
	/// <summary>
	/// Tagged content is enabled unless SupportsTaggedContentManagement(false) is called.
	/// </summary>
	private bool _supportsTaggedContent = true;
	private ItemType[] _supportedActivityTypes;
	private PostType[] _supportedPostTypes;
	private string[] _supportedMainSearchTypes;
	private string[] _supportedGroupResources;

	public ConfigurationBuilder SupportsActivityTypes(
		params ItemType[] types)
	{
		// The params array is kept as given, without copying; calling with no arguments stores an
		// empty array rather than null.
		_supportedActivityTypes = types;
		return this;
	}

	public ConfigurationBuilder SupportsPostTypes(
		params PostType[] types)
	{
		_supportedPostTypes = types;
		return this;
	}

	public ConfigurationBuilder SupportsMainSearchTypes(
		params string[] types)
	{
		_supportedMainSearchTypes = types;
		return this;
	}

	public ConfigurationBuilder SupportsTaggedContentManagement(bool supported)
	{
		this._supportsTaggedContent = supported;
		return this;
	}

	public ConfigurationBuilder SupportsGroupResources(params string[] resources)
	{
		_supportedGroupResources = resources;
		return this;
	}

	/// <summary>
	/// Types never configured stay null.
	/// </summary>
	public IApplicationConfig GetConfiguration()
	{
		// A later Supports… call on the same builder replaces only the field, so it leaves a
		// configuration already built unchanged; changing the passed array itself would still be
		// visible through it.
		return new ApplicationConfig
		{
			SupportedActivityTypes = _supportedActivityTypes,
			SupportedPostTypes = _supportedPostTypes,
			SupportedMainSearchTypes = _supportedMainSearchTypes,
			SupportedGroupResources = _supportedGroupResources,
			SupportsTaggedContent = _supportsTaggedContent,
		};
	}
}
