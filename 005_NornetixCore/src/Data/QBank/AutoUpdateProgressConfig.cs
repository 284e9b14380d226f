namespace Nornetix.Core.Data.Qbank
{
    /// <summary>  
    ///   
    /// </summary>  
    public class AutoUpdateProgressConfig
    {
        /// <summary>  
        ///   
        /// </summary>  
        public TimeSpan MasteryAdvanceTimeout { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public int Mastery60CorrectResponsesThreshold { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public int Mastery80CorrectResponsesThreshold { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public TimeSpan Mastery60Window { get; set; }

        /// <summary>  
        ///   
        /// </summary>  
        public TimeSpan Mastery80Window { get; set; }
    }
}
