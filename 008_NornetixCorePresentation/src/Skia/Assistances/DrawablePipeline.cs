/*
 * Forwards each touch to the OnTouch handler of whatever drawable the reference holds. The
 * reference is read on every call, so a drawable swapped in later receives the touches that
 * follow.
 */
using Nornetix.Core.Presentation.Skia.Interaction;
using Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Assistances
{
	public class DrawablePipeline<T>  : ITouchPipeline
		where T : IManipulatable
	{
		private readonly Reference<T> drawable;

		public DrawablePipeline(Reference<T> drawable)
		{
			this.drawable = drawable;
		}

		public void Process(long id, SKPoint point, TouchActionType actionType)
		{
			drawable.Value.OnTouch.Process(id, point, actionType);
		}
	}
}
