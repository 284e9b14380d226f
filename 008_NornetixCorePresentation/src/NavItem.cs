/*
 * Describes a navigation target as a view model type with optional parameters, and accepts
 * parameters only for view model types that implement IHasInitializer.
 */
using System;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation
{
    public class NavItem
    {
        public Type Type { get; init; }
        public object Parameters { get; init; }

        public static NavItem Create<T>()
            where T : ViewModel
        {
            return new NavItem { Type = typeof(T) };
        }
        
        public static NavItem Create<T>(object parameters)
            where T : ViewModel, IHasInitializer
        {
            return new NavItem { Type = typeof(T), Parameters = parameters };
        }
    }
}
