/*
 * Models for a clinical case as shown in the app. CaseItem holds the case details, author, linked
 * topic and speciality, images, videos, procedures, counts and linked polls. Images and videos
 * each name the procedure and operation type they belong to and carry an optional date used to
 * sort them into folders. CaseLayout arranges them into one heading procedure and a list of
 * outcome procedures, each split into sections by operation type, date and shift.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.DataContracts.Common;

namespace Nornetix.Core.BusinessLogic.Cases
{
    public class CaseItem
    {
        public string Id { get; set; }
        public string Code { get; set; }
        public string Category { get; set; }
        public ObjectLink Topic { get; set; }
        public ObjectLink Speciality { get; set; }
        public DateTime? CreatedOn { get; set; }
        public UserBrief Author { get; set; }
        public string Diagnosis { get; set; }
        /// <summary>
        /// Age and Sex are held as free text rather than typed values.
        /// </summary>
        public string Age { get; set; }
        public string Sex { get; set; }
        public string Hpi { get; set; }
        public string ChiefComplaint { get; set; }
        public string MedicalHistory { get; set; }
        public string PhysicalExam { get; set; }
        public IList<CaseImage> Images { get; set; }
        public IList<CaseVideo> Videos { get; set; }
        public IList<CaseProcedure> Procedures { get; set; }
        public int CommentsCount { get; set; }
        public int ResponsesCount { get; set; }
        public IList<PollPreview> LinkedPolls { get; set; }
        public CaseLayout Layout { get; set; }

        public ResourceLink VideosLink { get; set; }
    }

    public class CaseImage
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public string ImageType { get; set; }
        public string Description { get; set; }
        public string Comments { get; set; }
        public DateTime? ImageDate { get; set; } // Primarily for folder sorting
        public string Procedure { get; set; }
        /// <summary>
        /// Shares the CaseProcedureItemType used by CaseProcedureSection.Type, which links an image
        /// to a folder section of the same type.
        /// </summary>
        public CaseProcedureItemType OperationType { get; set; }
    }

    public class CaseVideo
    {
        public string Id { get; set; }
        public CaseVideoType VideoType { get; set; }
        public DateTime? VideoDate { get; set; } // Primarily for folder sorting
        public string Description { get; set; }
        public string Procedure { get; set; }
        /// <summary>
        /// Shares the same operation type values as images, so videos fall into the same section
        /// types.
        /// </summary>
        public CaseProcedureItemType OperationType { get; set; }
        public VideoContent Content { get; set; }
    }

    public class CaseProcedure
    {
        public string Id { get; set; }
        public int Number { get; set; }
        public string OperationPerformed { get; set; }
        public DateTime? DateOfSurgery { get; set; } // Primarily for folder sorting
    }

    public class CaseProcedureSection // Primarily for folders
    {
        public CaseProcedureItemType Type { get; set; }
        public DateTime? Date { get; set; }
        public TimeSpan? Shift { get; set; }
        /// <summary>
        /// Sections list their images and videos as strings rather than holding CaseImage and
        /// CaseVideo objects.
        /// </summary>
        public string[] Images { get; set; }
        public string[] Videos { get; set; }
    }

    public class CaseProcedureLayout
    {
        public string Procedure { get; set; }
        public CaseProcedureSection[] Sections { get; set; }
    }

    public class CaseLayout
    {
        public CaseProcedureLayout Heading { get; set; }
        /// <summary>
        /// The heading and each outcome share the same CaseProcedureLayout shape: a procedure name
        /// plus its sections.
        /// </summary>
        public CaseProcedureLayout[] Outcomes { get; set; }
    }
}
