namespace Nornetix.Core.Presentation.Common.ListOfSteps;

/// <summary>
/// The properties are init-only, so they are fixed after the object initializer.
/// </summary>
public class StepDescription : IStepDescription
{
   /// <summary>
   ///    The <see cref="IStepItemViewModel" /> title.
   /// </summary>
   public string Title { get; init; }

   /// <summary>
   ///    The <see cref="IStepItemViewModel" /> subtitle.
   /// </summary>
   public string Subtitle { get; init; }
}
