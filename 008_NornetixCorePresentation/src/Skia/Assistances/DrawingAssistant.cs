/*
 * Draws new shapes by touch. A hidden template of T receives touches through a DrawablePipeline
 * built on a Reference to the template field. The callbacks passed to AndWhen show the template,
 * commit it to children and replace it, or hide it. The chained handler lands in touchHandler,
 * which OnTouch feeds. Draw paints the template only while it is visible.
 */
using SkiaSharp;
using Nornetix.Core.Presentation.Skia.Drawables;
using Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;
using Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;
using Nornetix.Core.Presentation.Skia.Interaction;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Skia.Assistances
{
	public interface IDrawingAssistant : IInteractive, IDrawOnCanvas
	{
	}

	public class DrawingAssistant<T> : IDrawingAssistant
		where T : IManipulatable, IDrawOnCanvas, IDrawableWithVisibility, new()
    {
        public bool IsEnabled { get; set; }

        private readonly IInteractive touchHandler;
        private T template = new T();

        public DrawingAssistant(Drawable parent, DrawableCollection children)
        {
            // Stays hidden until the first callback reveals it.
            template.IsVisible = false;
			new DrawablePipeline<T>(
				new Reference<T>(() => template, x => template = x)
			).AndWhen(
				null,
				_ =>
				{
					template.IsVisible = true;
				},
				_ =>
				{
					// After the add, a fresh hidden template replaces the field. The Reference
					// getter then hands later touches to the new template, leaving the committed
					// shape unchanged.
					children.Add(template);
					template = new T();
					template.IsVisible = false;
				},
				_ =>
				{
					template.IsVisible = false;
				}
			)
				.InvalidateOnEachStep(parent)
				.ConvertToRelative(parent)
				.As<IInteractive>(out touchHandler);
        }

        public void OnTouch(TouchActionEventArgs args)
        {
            touchHandler.OnTouch(args);
        }

        public void Draw(SKCanvas canvas)
        {
            if (template.IsVisible)
            {
                template.Draw(canvas);
            }
        }
    }
}
