/*
 * Resolves a template to a Uri from a variable list of NamedArgument values.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public interface IUriTemplate
{
    Uri Resolve(params NamedArgument[] args);
}
