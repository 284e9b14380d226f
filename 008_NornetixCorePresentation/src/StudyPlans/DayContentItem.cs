/*
 * Base type for study-plan day content. `Progress` can be read publicly but set only inside the
 * assembly, through `SetAndRaiseIfChanged`, so bound views can observe updates.
 */
#pragma warning disable CS8618, CS1591

using Microsoft.Toolkit.Mvvm.ComponentModel;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.StudyPlans
{
    public class DayContentItem : ObservableObject
    {
        private int progress;

        public int Progress
        {
            get => progress;
            internal set => SetAndRaiseIfChanged(ref progress, value);
        }
    }
}
