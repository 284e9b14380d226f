using System;
using Nornetix.Core.Data;

namespace Nornetix.Core.Presentation.QBank.Filterings
{
    /// <summary>
    /// Base for a question filter whose value round-trips through GetValue and SetValue as an
    /// untyped object.
    /// </summary>
    public abstract class QuestionFiltering : IQuestionFiltering
    {
        /// <summary>
        /// Filtering definition.
        /// </summary>
        public QuestionFilteringStyle Style { get; set; }
        
        /// <summary>
        /// Filtering key e.g. <see cref="Specialty"/> id.
        /// </summary>
        public string Key { get; set; }
        
        /// <summary>
        /// Action invoked upon filtering change.
        /// </summary>
        public Action OnChange { get; set; }
        
        /// <summary>
        /// Filtering type.
        /// </summary>
        public abstract QuestionFilteringType Type { get; }

        /// <summary>
        /// Filtering model.
        /// </summary>
        public abstract object Model { get; }

        /// <summary>
        /// The returned object must be accepted back by SetValue of the same subclass.
        /// </summary>
        public abstract object GetValue();
        /// <summary>
        /// Each subclass decides which value shapes it accepts and what any other value falls back
        /// to.
        /// </summary>
        public abstract void SetValue(object value);
    }
}
