/*
 * Provides a titled list of residents, and for each resident a display name and a button that
 * opens a message dialog addressed to that user.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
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
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Microsoft.Toolkit.Mvvm.Input;
using Newtonsoft.Json;
using Path = System.IO.Path;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics
{
    public class ResidentsSectionViewModel
    {
        /// <summary>
        /// Both properties have defaults, so a new section shows the title "Not Taken" and an empty
        /// resident list until they are assigned.
        /// </summary>
        public string Title { get; set; } = "Not Taken";
        public ResidentViewModel[] Residents { get; set; } = Array.Empty<ResidentViewModel>();
    }

    public class ResidentViewModel
    {
        public ResidentViewModel(
            UserInfo user,
            INavigationService navigation)
        {
            // The first and last names are joined by one space, so an empty first name leaves a
            // leading space.
            Name = user.FirstName + " "+ user.LastName;

            // The button's action runs only when it is pressed and then presents the dialog with a
            // single recipient.
            SendMessage = new TextButtonViewModelV2(
                "Send a message",
                () => navigation.Present<SendMessageDialogViewModel>(new SendMessageDialogViewModel.Parameters
                {
                    UserIds = new [] { new IntFromString(user.Id, 0).Int }
                }));
        }

        public string Name { get; }
        public TextButtonViewModelV2 SendMessage { get; }
    }
}
