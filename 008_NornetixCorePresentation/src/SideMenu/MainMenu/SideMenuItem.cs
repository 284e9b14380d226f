/*
 * Holds menu entry data set inside this assembly. Invoke passes the item itself to OnInvoke, so
 * the callback can read its Id, and OnInvoke must be set before Invoke is called. OnAir, when set,
 * carries a badge color.
 */
using Nornetix.CrossCutting.Colors;
using System;

namespace Nornetix.Core.Presentation.SideMenu.MainMenu
{
	public class SideMenuItem
	{
		public string Id { get; internal set; }
		public SideMenuItemType Type { get; internal set; }
		public string Title { get; internal set; }
		public OnAirBadge OnAir { get; internal set; }

		public void Invoke() => OnInvoke.Invoke(this);
		internal Action<SideMenuItem> OnInvoke { get; set; }
	}

	public class OnAirBadge
	{
		public required Color Color { get; init; }
	}
}
