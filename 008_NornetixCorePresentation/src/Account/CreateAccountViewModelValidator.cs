/*
 * Registers FluentValidation rules for a CreateAccountViewModel in the constructor; validating a
 * model runs every rule and collects each property's failures together.
 */
using FluentValidation;

namespace Nornetix.Core.Presentation.Account;

/// <summary>
/// Every sign-up field is required; the start years only for the positions that ask for them, and
/// the confirmation must repeat the password.
/// </summary>
internal class CreateAccountViewModelValidator : AbstractValidator<CreateAccountViewModel>
{
    public CreateAccountViewModelValidator()
    {
        RuleFor(model => model.FirstName).NotEmpty();
        RuleFor(model => model.LastName).NotEmpty();
        RuleFor(model => model.Title).NotEmpty();
        RuleFor(model => model.DateOfBirth).NotEmpty();
        RuleFor(model => model.Email).NotEmpty().EmailAddress();
        RuleFor(model => model.Password).NotEmpty();
        // Equal reads Password from the same model at validation time, and WithMessage replaces
        // only the Equal failure's text, not NotEmpty's.
        RuleFor(model => model.PasswordConfirm).NotEmpty().Equal(model => model.Password).WithMessage("Passwords do not match.");
        RuleFor(model => model.Country).NotEmpty();
        RuleFor(model => model.Location).NotEmpty();
        RuleFor(model => model.Position).NotEmpty();
        // When covers the NotEmpty before it, so with ResidencyStartYearRequired false an empty
        // year gives no error; the same holds for the practice year below.
        RuleFor(model => model.ResidencyStartYear).NotEmpty().When(model => model.ResidencyStartYearRequired);
        RuleFor(model => model.PracticeStartYear).NotEmpty().When(model => model.PracticeStartYearRequired);
        RuleFor(model => model.Specialty).NotEmpty();
        RuleFor(model => model.MedicalSchool).NotEmpty();
        RuleFor(model => model.GraduationYear).NotEmpty();
    }
}
