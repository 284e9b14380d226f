/*
 * Binds the shared deferred section items type to Android views. It passes the items factory, the
 * boolean trigger observable and the disposal scope unchanged to the base constructor.
 */
using System;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.Utils;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.SectionsControl
{
	public class DeferredSectionItems : Core.Presentation.Groups.AnalyticsSection.Utils.DeferredSectionItems<Android.Views.View>
	{
		/// <summary>
		/// Adds no logic of its own, so how getItems, when and scope are used is decided entirely
		/// by the base class.
		/// </summary>
		public DeferredSectionItems(Func<Core.Presentation.Groups.AnalyticsSection.Utils.SectionItems<Android.Views.View>> getItems, IObservable<bool> when, CompositeDisposable scope) : base(getItems, when, scope)
		{
		}
	}
}
