/*
 * Sample step item with a placeholder title and subtitle; its completion and forced-navigation
 * subjects start false.
 */
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.Core.Presentation.Common.ListOfSteps.Sample;

public class PredefinedStepItemViewModel : ReactiveViewModel, IStepItemViewModel, ILoadable
{
   private readonly BehaviorSubject<bool> isBusy = new(false);
   public int Index { get; set; }
   public IStepDescription Description { get; set; } = new StepDescription { Title = "Title", Subtitle = "Subtitle" };
   public ISubject<bool> IsCompleted { get; } = new BehaviorSubject<bool>(false);
   public ISubject<bool> ForceEnabledForNavigation { get; } = new BehaviorSubject<bool>(false);

   public IObservable<bool> IsBusy => isBusy;

   /// <summary>
   /// Load pushes true into isBusy, and no member of this class resets it, so IsBusy stays true
   /// afterwards.
   /// </summary>
   public void Load()
   {
      isBusy.OnNext(true);
   }
}
