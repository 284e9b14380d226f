/*
 * Represents one procedure inside a case being posted. It holds a CaseProcedure and moves it
 * between the procedure detail form, list rows, the patient info subject and the server object.
 * Each lifecycle action only raises an observable (Saved and Changed on Save, Deleted on Delete,
 * Attached on Attach), so listeners carry out the actual work. RelatesTo matches procedures by
 * server id when both have one, and by reference otherwise.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class PostingCaseProcedure :
    INotifySave<PostingCaseProcedure>,
    INotifyDelete<PostingCaseProcedure>,
    INotifyAttach<PostingCaseProcedure>,
    INotifyChange<PostingCaseProcedure>,
    IPassByReference
{
    /// <summary>
    /// Set by Save and by loading a server procedure; a procedure filled only from the form stays
    /// false.
    /// </summary>
    public bool IsSaved { get; private set; }

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    private readonly Subject<PostingCaseProcedure> saved = new();
    private readonly Subject<PostingCaseProcedure> changed = new();

    private readonly Subject<PostingCaseProcedure> deleted = new();
    private readonly Subject<PostingCaseProcedure> attached = new();

    /// <summary>
    /// Observable notifying about the procedure data being saved.
    /// </summary>
    public IObservable<PostingCaseProcedure> Saved => saved;

    public IObservable<PostingCaseProcedure> Changed => changed;

    public IObservable<PostingCaseProcedure> Deleted => deleted;

    public IObservable<PostingCaseProcedure> Attached => attached;

    private CaseProcedure value = new();

    /// <summary>
    /// Method to save a procedure.
    /// </summary>
    public IAsyncMethod Save()
    {
        // Makes no server call. It marks the procedure as saved and raises Saved before Changed,
        // so save listeners run first.
        return IAsyncMethod.Create(async () =>
        {
            IsSaved = true;
            saved.OnNext(this);
            changed.OnNext(this);
        });
    }

    public IAsyncMethod Delete()
    {
        return IAsyncMethod.Create(() =>
        {
            deleted.OnNext(this);
        });
    }

    public void Attach()
    {
        attached.OnNext(this);
    }

    public void ReadDataFrom(ProcedureDetailsViewModel vm)
    {
        // When a technique is chosen, its description replaces the typed one, so the Description
        // field is ignored. TechniqueId is copied from the reference in both cases.
        value = value with
        {
            Description = vm.TechniqueId.CurrentValue.HasValue
                ? vm.TechniqueId.CurrentValue.Description!
                : vm.Description.CurrentValue,
            ProcedureDate = vm.DateOfProcedure.CurrentValue,
            TechniqueId = vm.TechniqueId.CurrentValue.TechniqueGuideId,
        };
    }

    public void WriteDataInto(BehaviorSubject<CasePatientInfo> patientInfo)
    {
        // Appends this procedure to the subject's current procedure list and republishes the whole
        // patient info.
        patientInfo.OnNext(
            patientInfo.Value with
            {
                Procedures = patientInfo.Value.Procedures.And(value),
            }
        );
    }

    public void WriteDataInto(ProcedureDetailsViewModel patientInfo)
    {
        patientInfo.Description.Set(value.Description);
        patientInfo.DateOfProcedure.Init(value.ProcedureDate);
        // The technique reference is rebuilt from the stored id and description, because the
        // procedure keeps no separate technique title.
        if (value.TechniqueId.HasValue)
        {
            patientInfo.TechniqueId.Set(
                new TechniqueGuideReferenceViewModel(new SearchHit
                {
                    Id = value.TechniqueId.ToString()!,
                    Title = value.Description!,
                }));
        }
    }

    public void WriteDataInto(ProcedureViewModel patientInfo)
    {
        patientInfo.ReadDataFrom(value);
    }

    /// <summary>
    /// A procedure that comes from the server counts as saved.
    /// </summary>
    public void ReadDataFrom(CaseProcedure procedure)
    {
        value = procedure;
        IsSaved = true;
    }

    /// <summary>
    /// Copies field by field into the given object instead of replacing it, so the caller's
    /// instance is updated in place.
    /// </summary>
    public void WriteDataInto(CaseProcedure patientInfo)
    {
        patientInfo.TechniqueId = value.TechniqueId;
        patientInfo.Id = value.Id;
        patientInfo.Description = value.Description;
        patientInfo.ProcedureDate = value.ProcedureDate;
    }

    public bool RelatesTo(PostingCaseProcedure procedure)
    {
        // Unless both sides have ids, only the same instance matches, so two unsaved procedures
        // with equal data stay distinct. With ids, separate instances for the same server row
        // match.
        if (!(value.Id.HasValue && procedure.value.Id.HasValue))
        {
            return ReferenceEquals(this, procedure);
        }

        return value.Id.Value == procedure.value.Id.Value;
    }

    public CaseProcedure Data => value;
}
