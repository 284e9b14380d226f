/*
 * Base for a keyed filter with an untyped value; subclasses supply the type, the bound model and
 * the value conversion, and invoke OnChange when the value changes.
 */
using System;

namespace Nornetix.Core.Presentation.Common.Filterings
{
    public abstract class ContentFiltering : IContentFiltering
    {
        public abstract ContentFilteringType Type { get; }

        public abstract object Model { get; }

        public ContentFilteringStyle Style { get; set; }

        public string Key { get; set; }

        public Action OnChange { get; set; }

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }
}
