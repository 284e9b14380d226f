/*
 * One step of a breadcrumb path: a title, a topic link and a bullet.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.Cards;

public class BreadcrumbItem
{
	public string Title { get; set; }
	public ObjectLink Topic { get; set; }
	public string Bullet { get; set; }
}
