// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    /// <summary>
    /// Names an image and gives its link as a plain string.
    /// </summary>
    public class QuestionImageContract
    {
        public string Name { get; set; }

        public string Link { get; set; }
    }
}
