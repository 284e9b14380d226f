/*
 * FluentValidation rules requiring a skill evaluation request to carry a non-empty skill id,
 * faculty and location.
 */
using FluentValidation;

namespace Nornetix.Core.Presentation.Skills.Evaluation;

internal class CreateSkillEvaluationViewModelValidator : AbstractValidator<RequestSkillEvaluationViewModel>
{
    public CreateSkillEvaluationViewModelValidator()
    {
        RuleFor(model => model.SkillId).NotEmpty();
        RuleFor(model => model.Faculty).NotEmpty();
        RuleFor(model => model.Location).NotEmpty();
    }
}
