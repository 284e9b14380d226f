/*
 * Marks a link handler class that may match links from hosts that map to no site.
 */
using System;

namespace Nornetix.Core.Presentation.AppLinks
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SkipHostValidationAttribute : Attribute
    { }
}
