/*
 * Scales a location from the parent's Width/Height space into its CanvasSize space, recomputing on
 * each read. X 50 on a parent 100 wide with a canvas 200 wide gives 200×50/100=100.
 */
using Nornetix.Core.Presentation.Skia.Drawables;
using SkiaSharp;
using System.Drawing;

namespace Nornetix.Core.Presentation.Skia.Assistances
{
	public class RelativePoint
	{
		private readonly Drawable parent;
		private readonly Point location;

		public RelativePoint(Drawable parent, Point location)
		{
			this.parent = parent;
			this.location = location;
		}

		public SKPoint Relative
			=> new SKPoint(
				parent.CanvasSize.Width * location.X / parent.Width,
				parent.CanvasSize.Height * location.Y / parent.Height
				);
	}
}
