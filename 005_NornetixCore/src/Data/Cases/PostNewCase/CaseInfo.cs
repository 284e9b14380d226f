/*
 * Builds sample CaseInfo records for use as fixed input data, each holding a patient, a topic,
 * media, polls, sharing lists and privacy metadata. CaseInfo102276 builds the full base case from
 * scratch every time it is read. Each other static property reads it, takes a shallow copy with an
 * empty with-expression, and swaps in a patient with a new Id and diagnosis plus a new poll array.
 * Because the base getter runs again on every access, no derived case shares objects with another
 * case or with a later read of the base.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;

using Nornetix.Core.Data;

using Newtonsoft.Json;

namespace Nornetix.Core.Data.Cases.PostNewCase
{
	/// <summary>
	/// PatientInfo and Topic have no initializer, so a bare new CaseInfo() leaves them null until
	/// assigned, while the collections and Metadata start empty or default-constructed. Record
	/// equality compares property values, but the arrays and lists compare by reference, so two
	/// separately built samples are never equal.
	/// </summary>
	public record CaseInfo
	{
		public CasePatientInfo PatientInfo { get; set; }
		public Topic Topic { get; set; }
		public ImageMetadata[] Images { get; set; } = Array.Empty<ImageMetadata>();
		public VideoMetadata[] Videos { get; set; } = Array.Empty<VideoMetadata>();
		public Poll[] Polls { get; set; } = Array.Empty<Poll>();
		public CaseMetadata Metadata { get; set; } = new();
		public List<CaseUserToShare> UsersSharedWith { get; set; } = new();
		public List<CaseEmailToHaveBeenSharedWith> EmailsSharedWith { get; set; } = new();
		/// <summary>
		/// None of the samples set CaseSeries, so it stays null in every one of them.
		/// </summary>
		public CaseSeriesLink? CaseSeries { get; set; }

		/// <summary>
		/// Same as the base case, but the patient Id is 102275 and the single poll is flagged as
		/// imported; that poll keeps IsActive true and all of its options from the base.
		/// </summary>
		public static CaseInfo CaseInfoWithImportedPolls
		{
			get
			{
				// An empty with-expression copies only the top-level properties. Changing the copy
				// affects nothing else, because the source instance was created by this very read
				// and is not kept.
				CaseInfo caseInfo = CaseInfo102276 with { };

				// Reading CaseInfo102276 again builds another fresh base case. Only Id is
				// replaced, so Diagnosis stays "b".
				caseInfo.PatientInfo = CaseInfo102276.PatientInfo with { Id = 102275 };
				caseInfo.Polls = new Poll[]
				{
					CaseInfo102276.Polls.First() with
					{
						IsImported = true
					}
				};

				return caseInfo;
			}
		}
		/// <summary>
		/// All four polls are imported, and they are active alternately: polls 1 and 3 are active,
		/// 2 and 4 are not. Patient Id 999001 and the diagnosis match CaseInfoWith4Polls, so these
		/// two cases differ only in their polls' flags.
		/// </summary>
		public static CaseInfo CaseInfoWith4ImportedPolls
		{
			get
			{
				CaseInfo caseInfo = CaseInfo102276 with { };

				caseInfo.PatientInfo = CaseInfo102276.PatientInfo with
				{
					Id = 999001,
					Diagnosis = "Case with 4 polls"
				};

				// Each poll is a copy of the base poll, so all four keep SetId 102276, its three
				// options and its related questions. Only Id, Question and the two flags change.
				caseInfo.Polls = new[]
				{
					CaseInfo102276.Polls.First() with
					{
						Id = 1,
						Question = "1",
						IsImported = true,
						IsActive = true,
					},
					CaseInfo102276.Polls.First() with
					{
						Id = 2,
						Question = "2",
						IsImported = true,
						IsActive = false,
					},
					CaseInfo102276.Polls.First() with
					{
						Id = 3,
						Question = "3",
						IsImported = true,
						IsActive = true,
					},
					CaseInfo102276.Polls.First() with
					{
						Id = 4,
						Question = "4",
						IsImported = true,
						IsActive = false
					}
				};

				return caseInfo;
			}
		}
		/// <summary>
		/// The Topic is replaced by one that sets only Title, so its Id keeps its default. Polls
		/// 1–7 are imported and poll 8 is not; IsActive is inherited as true for all eight.
		/// </summary>
		public static CaseInfo CaseInfoWith8Polls
		{
			get
			{
				CaseInfo caseInfo = CaseInfo102276 with { };

				caseInfo.Topic = new Topic
				{
					Title = "In addition to plain film radiographs, would you obtain any further imaging to\u00A0guide your treatment?"
				};
				caseInfo.PatientInfo = CaseInfo102276.PatientInfo with
				{
					Id = 102277,
					Diagnosis = "Case with 8 polls",
					Procedures = new List<CaseProcedure>
					{
						new()
						{
							Description = "In addition to plain film radiographs, would you obtain any further imaging to\u00A0guide your treatment?",
							ProcedureDate = DateTime.Now
						},
						new()
						{
							Description = "In addition to plain?",
							ProcedureDate = DateTime.Now,
							TechniqueId = 423
						},
						new()
						{
							Description = "In addition to plain?",
							TechniqueId = 423
						}
					}
				};

				// Each Question starts with its poll number, which keeps the eight questions
				// distinct even though the remaining text is the same.
				caseInfo.Polls = new[]
				{
					CaseInfo102276.Polls.First() with
					{
						Id = 1,
						Question = "1 In addition to plain film radiographs, would you obtain any further imaging to\u00A0guide your treatment?",
						IsImported = true
					},
					CaseInfo102276.Polls.First() with
					{
						Id = 2,
						Question = "2 In addition to plain film radiographs, would you obtain any further imaging to\u00A0guide your treatment?",
						IsImported = true

					},
					CaseInfo102276.Polls.First() with
					{
						Id = 3,
						Question = "3 In addition to plain film radiographs, would you obtain any further imaging to\u00A0guide your treatment?",
						IsImported = true
					},
					CaseInfo102276.Polls.First() with
					{
						Id = 4,
						Question = "4 In addition to plain film radiographs, would you obtain any further imaging to\u00A0guide your treatment?",
						IsImported = true
					},
					CaseInfo102276.Polls.First() with
					{
						Id = 5,
						Question = "5 In addition to plain film radiographs, would you obtain any further imaging to\u00A0guide your treatment?",
						IsImported = true
					},
					CaseInfo102276.Polls.First() with
					{
						Id = 6,
						Question = "6 In addition to plain film radiographs, would you obtain any further imaging to\u00A0guide your treatment?",
						IsImported = true
					},
					CaseInfo102276.Polls.First() with
					{
						Id = 7,
						Question = "7 In addition to plain film radiographs, would you obtain any further imaging to\u00A0guide your treatment?",
						IsImported = true
					},
					CaseInfo102276.Polls.First() with
					{
						Id = 8,
						Question = "8 In addition to plain film radiographs, would you obtain any further imaging to\u00A0guide your treatment?",
						IsImported = false
					}
				};

				return caseInfo;
			}
		}

		/// <summary>
		/// Each import/active combination appears exactly once. Poll 1 is imported and active, 2 is
		/// imported and inactive, 3 is not imported and active, and 4 is neither.
		/// </summary>
		public static CaseInfo CaseInfoWith4Polls
		{
			get
			{
				CaseInfo caseInfo = CaseInfo102276 with { };

				caseInfo.PatientInfo = CaseInfo102276.PatientInfo with
				{
					Id = 999001,
					Diagnosis = "Case with 4 polls",
				};

				caseInfo.Polls = new[]
				{
					CaseInfo102276.Polls.First() with
					{
						Id = 1,
						Question = "1",
						IsImported = true,
						IsActive = true
					},
					CaseInfo102276.Polls.First() with
					{
						Id = 2,
						Question = "2",
						IsImported = true,
						IsActive = false
					},
					CaseInfo102276.Polls.First() with
					{
						Id = 3,
						Question = "3",
						IsImported = false,
						IsActive = true
					},
					CaseInfo102276.Polls.First() with
					{
						Id = 4,
						Question = "4",
						IsImported = false,
						IsActive = false
					}
				};

				return caseInfo;
			}
		}

		/// <summary>
		/// A new object graph is built on every get, so callers may mutate the result without
		/// affecting later reads.
		/// </summary>
		public static CaseInfo CaseInfo102276
		{
			get
			{
				var caseresult = new CaseInfo();

				caseresult.Topic = new Topic
				{
					Id = 123,
					Title = "topic title"
				};

				// Age is a fixed value and is not derived from DateOfBirthday. The patient Id
				// 102276 equals the poll's SetId below.
				caseresult.PatientInfo = new()
				{
					Id = 102276,
					Age = 21,
					DateOfBirthday = new DateTime(1990, 8, 25),
					PatientId = "identifier",
					ChiefComplaint = "a",
					Diagnosis = "b",
					Gender = Gender.Male,
					Guid = "1688be75-cac4-4119-8ffe-e28e187468ac",
					HistoryOfPresentedIllness = "sldkf",
					PastMedicalHistory = "lskjde",
					PhysicalExam = "lskjr",
					Procedures = new List<CaseProcedure>()
						{
							new()
							{
                                Id = 102488,
								Description = "desc"
							}
						}
				};

				// The image and the video both use Id 123 and the patient's Guid as FileName.
				// Their OperationType links them to procedure number 1 with
				// TimeReference.BeforeAll.
				caseresult.Images = new[]
				{
					new ImageMetadata
					{
						Id = 123,
						ImageUri = new Uri("https://images.example/sample/photo.jpg?size=1080x1080&quality=96&type=album"),
						Comments = "comments",
						Description = "description",
						FileName = "1688be75-cac4-4119-8ffe-e28e187468ac",
						ImageDateTime = new(2000, 11, 11),
						ImageType = ImageType.Photo,
						OperationType = new()
						{
							TimeReference = TimeReference.BeforeAll,
							ProcedureNumber = 1
						}
					}
				};

				caseresult.Videos = new[]
				{
					new VideoMetadata
					{
						Id = 123,
						PreviewUri = new Uri("https://images.example/sample/photo.jpg?size=1080x1080&quality=96&type=album"),
						Description = "description",
						FileName = "1688be75-cac4-4119-8ffe-e28e187468ac",
						VideoDateTime = new(2000, 11, 11),
						VideoType = VideoType.TechniqueVideo,
						OperationType = new()
						{
							TimeReference = TimeReference.BeforeAll,
							ProcedureNumber = 1
						}
					}
				};

				// The case has a single poll; only its first option carries evidence and a video,
				// and the other two options set just an Id and a Description.
				caseresult.Polls = new Poll[]
					{
						new()
						{
							IsActive = true,
							SetId = 102276,
							Id = 153177,
							Question = "Question 1",

							Options = new List<Option>
							{
								new()
								{
									Id = 903800, Description = "1",
									Evidences = new[]
									{
										new Evidence()
										{
											IsAgainst = true,
											FootpintId = 1234,
											Pmid = 123,
											Summary = new EFootprintEvidenceSummary()
											{
												AverageEvidenceValueAgainst = 1,
												AverageEvidenceValueFor = 10
											}
										}
									},
									Videos = new []
									{
	                                    new Video
	                                    {
		                                    Id = 555,
		                                    IsAgainst = true,
		                                    Content = new Nornetix.Core.Data.Videos.VideoBrief()
		                                    {
			                                    Id = "555",
			                                    Body = "body",
												Title = "title",
												Rating = new(),
												Content = new Nornetix.Core.Data.Videos.VideoContent()
												{
													Id = "555",
													Type = Nornetix.Core.Data.Videos.VideoType.Vimeo,
													Identifier = "555",
													EmbeddedUrl = "https://images.example/sample/photo.jpg?size=1080x1080&quality=96&type=album",
													Link = "https://images.example/sample/photo.jpg?size=1080x1080&quality=96&type=album",
													ThumbnailUrl = "https://images.example/sample/photo.jpg?size=1080x1080&quality=96&type=album",
												},
		                                    }
	                                    }
	                                }
								},
								new()
								{
									Id = 903801, Description = "2"
								},
								new()
								{
									Id = 903802, Description = "3"
								}
							},
							RelatedQuestions = new[]
							{
								new RelatedQuestion
								{
									Id = 555, Title = "a"
								},
								new RelatedQuestion
								{
									Id = 333, Title = "b"
								}
							}
						}
					};

				// The base case is private and not anonymous, and every derived sample inherits
				// this.
				caseresult.Metadata = new()
				{
					IsAnonymous = false,
					PrivacyLevel = PrivacyLevel.Private,
				};

				// Each sharing list holds exactly one entry: one user here and one email below.
				caseresult.UsersSharedWith = new()
				{
					new()
					{
						UserId = 536117,
						UserName = "Jamie Sample",
					}
				};
				caseresult.EmailsSharedWith = new()
				{
					new()
					{
						Email = "jamie.sample@example.com",
					}
				};

				return caseresult;
			}
		}
	}
}
