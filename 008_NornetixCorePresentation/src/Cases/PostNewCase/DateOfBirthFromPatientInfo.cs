using Nornetix.CrossCutting.Data.Primitives;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class DateOfBirthFromPatientInfo
{
    private readonly PatientInfoViewModel vm;

    public DateOfBirthFromPatientInfo(PatientInfoViewModel vm)
    {
        this.vm = vm;
    }

    public DateTime? DateTime
    {
        get
        {
            // Day, month and year are each validated alone, so a combination such as day 31 in a
            // 30-day month still reaches the constructor and throws.
            if (vm.DayOfBirth.ValidationRules.IsValid(vm.DayOfBirth.CurrentValue) &&
                vm.MonthOfBirth.ValidationRules.IsValid(vm.MonthOfBirth.CurrentValue) &&
                vm.YearOfBirth.ValidationRules.IsValid(vm.YearOfBirth.CurrentValue))
            {
                return new System.DateTime(vm.YearOfBirth.CurrentInt,
                    vm.MonthOfBirth.CurrentInt, vm.DayOfBirth.CurrentInt);
            }
            return null;
        }
    }
}
