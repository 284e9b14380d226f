/*
 * Two kinds of option group: a titled group that shows a header with its name, and a logical group
 * with no header and an empty name.
 */
namespace Nornetix.Core.Presentation.Common.Options
{
	public class TitledOptionsGroup : IViewModelOptionGroup
	{
		public TitledOptionsGroup(string name)
		{
			Name = name;
		}

		public bool HasHeader => true;
		public string Name { get; private set; }
	}

	public class LogicalOptionsGroup : IViewModelOptionGroup
	{
		public LogicalOptionsGroup()
		{
		}

		public bool HasHeader => false;
		public string Name => string.Empty;
	}
}
