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
            // Day, month and year are each validated alone, so the day is also checked against
            // the length of the chosen month before the constructor is reached.
            if (vm.DayOfBirth.ValidationRules.IsValid(vm.DayOfBirth.CurrentValue) &&
                vm.MonthOfBirth.ValidationRules.IsValid(vm.MonthOfBirth.CurrentValue) &&
                vm.YearOfBirth.ValidationRules.IsValid(vm.YearOfBirth.CurrentValue) &&
                vm.DayOfBirth.CurrentInt <= System.DateTime.DaysInMonth(vm.YearOfBirth.CurrentInt, vm.MonthOfBirth.CurrentInt))
            {
                return new System.DateTime(vm.YearOfBirth.CurrentInt,
                    vm.MonthOfBirth.CurrentInt, vm.DayOfBirth.CurrentInt);
            }
            return null;
        }
    }
}
