/*
 * Marks the certificate step Active only for a CME SAE tracker that has a certificate; in every
 * other case Value keeps StepState's default.
 */
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Groups.StepStates
{
    public class CertificateStepState
    {
		public CertificateStepState(TrackerViewModel viewModel)
		{
			if (viewModel is CmeSaeTrackerViewModel sae)
            {
				if (sae.HaveCertificate == true)
				{
					Value = StepState.Active;
				}
            }
		}

		public StepState Value { get; }
	}
}
