/*
 * Resource reference that yields its associated Uri and a string serialization of itself.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public interface IResourceReference
{
    Uri GetAssociatedUri();
    string Serialize();
}
