/*
 * Carries one EFootprint identifier and two averaged evidence values, one for and one against.
 */
namespace Nornetix.Core.BusinessLogic.Efootprints
{
    // ReSharper disable once InconsistentNaming
    public class EFootprintPreview
    {
        public string EFootprintId { get; set; }
        public double AverageEvidenceValueFor { get; set; }
        public double AverageEvidenceValueAgainst { get; set; }
    }
}
