/*
 * Maps a business-logic speciality to its object id and returns the pass-peak service's observable
 * stream of peak data for that id, which emits current and later values.
 */
using System;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.PassPeak;

namespace Nornetix.Core.Presentation.Common;

public class DefaultSpecialtyPeakDataProvider : ISpecialtyPeakDataProvider
{
    private readonly IPassPeakService service;

    public DefaultSpecialtyPeakDataProvider(IPassPeakService service)
    {
        this.service = service;
    }

    public IObservable<Nornetix.Core.Data.PassPeak.SpecialtyItem> GetAndWatchData(Nornetix.Core.BusinessLogic.Speciality specialty)
    {
        // The speciality is cast to ObjectLink only to read its Id, and the service's observable
        // is returned as is, so subscription, scheduling and disposal stay with the caller.
        return service.GetAndWatchSpecialty(((ObjectLink)specialty).Id);
    }
}
