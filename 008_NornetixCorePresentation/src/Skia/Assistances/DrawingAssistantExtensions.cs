/*
 * Wraps any drawing assistant in an EnableableDrawingAssistant, which starts out disabled.
 */
namespace Nornetix.Core.Presentation.Skia.Assistances
{
    public static class DrawingAssistantExtensions
    {
        public static EnableableDrawingAssistant WithAbilityToDisable(this IDrawingAssistant self)
            => new EnableableDrawingAssistant(self);
    }
}
