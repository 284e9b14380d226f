/*
 * Average evidence values for and against, each as a double.
 */
namespace Nornetix.Core.Data.Cases.PostNewCase;

public record EFootprintEvidenceSummary
{
	public double AverageEvidenceValueFor { get; set; }
	public double AverageEvidenceValueAgainst { get; set; }
}
