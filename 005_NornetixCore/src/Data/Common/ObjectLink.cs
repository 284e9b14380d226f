/*
 * An id with a title; int ids are kept in string form, and constructors without a title set it to
 * an empty string.
 */
namespace Nornetix.Core.Data.Common
{
	public class ObjectLink
	{

		/// <summary>
		/// Leaves Id and Title null.
		/// </summary>
		public ObjectLink()
		{

		}

		public ObjectLink(string id) : this(id, string.Empty)
		{
		}

		public ObjectLink(int id) : this(id, string.Empty)
		{
		}

		public ObjectLink(string id, string title)
		{
			Id = id;
			Title = title;
		}

		public ObjectLink(int id, string title) : this(id.ToString(), title)
		{
		}

		public string Id { get; set; }

		public string Title { get; set; }
	}
}
