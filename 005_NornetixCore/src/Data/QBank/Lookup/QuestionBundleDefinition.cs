using Nornetix.Core.Data.Qbank.Lookup;

namespace Nornetix.Core.Data.QBank.Lookup
{
    /// <summary>
    ///   
    /// </summary>  
    public class QuestionBundleDefinition
    {
        /// <summary>  
        ///   
        /// </summary>  
        public QuestionsLookup QuestionsLookup { get; set; } = null!;

        /// <summary>  
        ///   
        /// </summary>  
        public int Size { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public QuestionOrder Order { get; set; }
    }
}
