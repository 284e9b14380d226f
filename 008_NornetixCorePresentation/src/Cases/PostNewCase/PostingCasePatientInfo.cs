/*
 * Keeps the patient part of a case being posted as an observable CasePatientInfo and saves it to
 * the server. Form input arrives through ReadDataFrom(PatientInfoViewModel). Save merges the
 * procedure collection into the value, then updates it with a put if it already has an id or
 * creates it with a post otherwise. It copies back the server's id, guid and procedures, notifies
 * Saved, reloads the procedures and moves State to Saved. Reset returns to an empty draft, and
 * ReadDataFrom(CasePatientInfo) loads an existing case as already saved.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Newtonsoft.Json;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class PostingCasePatientInfo : IAbleToReset, INotifySave<PostingCasePatientInfo>, ISaveable
{
    public PostingCasePatientInfo(
        IApiService api,
        ITenantProvider tenantProvider,
        PostingProcedureCollection procedures
    )
    {
        this.api = api;
        this.tenantProvider = tenantProvider;
        this.procedures = procedures;
    }

    private readonly IApiService api;

    private readonly ITenantProvider tenantProvider;

    private readonly PostingProcedureCollection procedures;

    /// <summary>
    /// A BehaviorSubject, so new subscribers get the current value at once and the class can read
    /// it synchronously through value.Value.
    /// </summary>
    private readonly BehaviorSubject<CasePatientInfo> value = new(new CasePatientInfo());

    /// <summary>
    /// Observable containing assigned patient data
    /// </summary>
    public IObservable<CasePatientInfo> Value => value;

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public int? Id => value.Value.Id;

    /// <summary>
    /// Built from the current value each time it is read, so it reflects the latest guid and
    /// diagnosis.
    /// </summary>
    public ObjectLink LinkToDetails => new
        (id: value.Value.Guid!, title: value.Value.Diagnosis);

    private readonly Subject<PostingCasePatientInfo> saved = new();

    /// <summary>
    /// Observable notifying about the patient data being saved.
    /// </summary>
    public IObservable<PostingCasePatientInfo> Saved => saved;

    private readonly BehaviorSubject<EntityState> state = new(EntityState.Draft);

    /// <summary>
    /// Observable notifying about the state of the posted case being changed.
    /// </summary>
    public IObservable<EntityState> State => state;

    /// <summary>
    /// Method submitting the Patient data to server.
    /// </summary>
    public IAsyncMethod Save()
    {
        return IAsyncMethod.Create(async ct =>
        {
            logger.DebugOnly(
                () => $"Trying to save patient data\n{JsonConvert.SerializeObject(value.Value, Newtonsoft.Json.Formatting.Indented)}");

            var information = value.Value;

            // The procedure collection writes its procedures into this same object; the OnNext
            // below republishes it so subscribers see the merged procedures before the request
            // goes out.
            procedures.WriteDataInto(caseInfo: information);

            value.OnNext(information);

            CasePatientInfo result;
            // An id means the case was already created, so PutStep1 updates it; otherwise
            // PostStep1 creates it.
            if (value.Value.Id.HasValue)
            {
                result = await api.Cases.PutStep1(tenant: tenantProvider.Current.Id, data: value.Value, ct: ct);
            }
            else
            {
                result = await api.Cases.PostStep1(tenant: tenantProvider.Current.Id, data: value.Value, ct: ct);
            }

            // Local id and guid are kept and taken from the response only when missing. For
            // example, a first post with Id null takes result.Id, while a later put keeps the
            // existing id. Procedures always come from the response.
            Change(v => v with
            {
                Id = v.Id ?? result.Id,
                Guid = v.Guid ?? result.Guid,
                Procedures = result.Procedures,
            });

            saved.OnNext(this);

            // Runs after Saved fires, so the procedure collection is rebuilt from the server's
            // list of procedures.
            procedures.ReadDataFrom(value.Value.Procedures);

            state.OnNext(EntityState.Saved);

            logger.DebugOnly(() => $"Patient Data saved\n{JsonConvert.SerializeObject(result, Newtonsoft.Json.Formatting.Indented)}");
        });
    }

    /// <summary>
    /// Reset the nested data to make way for another one.
    /// </summary>
    public void Reset()
    {
        // Publishing a fresh empty value with Draft state clears the id, so the next Save posts a
        // new case instead of putting the old one.
        value.OnNext(new CasePatientInfo());
        state.OnNext(EntityState.Draft);
    }

    public void ReadDataFrom(CasePatientInfo patientInfo)
    {
        value.OnNext(patientInfo);
        // Loaded data counts as saved, and its id sends the next Save to PutStep1.
        state.OnNext(EntityState.Saved);
    }

    public void ReadDataFrom(PatientInfoViewModel vm)
    {
        // Age goes through int.Parse, so a blank or non-numeric age throws FormatException and the
        // value stays unchanged. Fields not listed here, such as Id, Guid and Procedures, are
        // carried over by the with expression.
        Change(x => x with
        {
            Diagnosis = vm.Diagnosis.CurrentValue,
            Age = int.Parse(vm.Age.CurrentValue),
            Gender = vm.Gender.CurrentValue,
            HistoryOfPresentedIllness = vm.HistoryOfPresentedIllness.CurrentValue,
            ChiefComplaint = vm.ChiefComplaint.CurrentValue,
            PatientId = vm.Identifier.CurrentValue,
            PastMedicalHistory = vm.PastMedicalHistory.CurrentValue,
            PhysicalExam = vm.PhysicalExam.CurrentValue,
            DateOfBirthday = new DateOfBirthFromPatientInfo(vm).DateTime,
        });
    }

    /// <summary>
    /// Applies a non-destructive update to the current value and republishes the result; callers
    /// pass with-expressions.
    /// </summary>
    private void Change(Func<CasePatientInfo, CasePatientInfo> changeValue)
    {
        var newValue = changeValue(value.Value);
        value.OnNext(newValue);
    }

    public CasePatientInfo ToDto() => value.Value;
}
