/*
 * Maps a report type to the text shown as its name. The mapping happens in ToString each time it
 * is called, so the SelfMastery name is read from the localized resources then, while every other
 * known type maps to a fixed English string.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.FlashCards;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Notifications;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Microsoft.Toolkit.Mvvm.Input;
using Newtonsoft.Json;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics
{
    public class ReportName : IString
    {
        private readonly ActivityByResidentReportType type;

        public ReportName(ActivityByResidentReportType type)
        {
            this.type = type;
        }

        /// <summary>
        /// For example, Knowledge gives "Knowledge Activity" and CptCode gives "Patient Care
        /// Activity"; any value not listed, including a number cast to the enum, falls through to
        /// "N/A".
        /// </summary>
        public override string ToString()
        {
            return type switch
            {
                ActivityByResidentReportType.Mse => "TestMaster",
                ActivityByResidentReportType.CptCode => "Patient Care Activity",
                ActivityByResidentReportType.Eval => "EvalMaster",
                ActivityByResidentReportType.Combined => "Combined",
                ActivityByResidentReportType.Notifications => "Notifications",
                ActivityByResidentReportType.Procedure => "Procedure",
                ActivityByResidentReportType.Knowledge => "Knowledge Activity",
                ActivityByResidentReportType.Time => "Time Spent",
                ActivityByResidentReportType.SelfMastery => Nornetix.Core.Infrastructure.Resources.Localization.Resources.SelfMastery,
                _ => "N/A"
            };
        }
    }
}
