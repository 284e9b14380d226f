/*
 * Gives a MeterView one of two colour presets and connects it to a Meter model. MeterBinding
 * creates three MVVM Light bindings, each pushing one model property into the view when it
 * changes: Loading toggles the spinner, Completion animates the outer ring and Total animates the
 * inner ring. Detach releases all three.
 */
using System;
using System.Linq.Expressions;
using Android.Graphics;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.Shared.Helpers;
using Binding = GalaSoft.MvvmLight.Helpers.Binding;

namespace Nornetix.UI.Droid.Features.SmartLearning
{
    public static class MeterViewExtensions
    {
        public static MeterView AsLearning(this MeterView view)
        {
            // The outer ring colour matches the default colour set for outerBar in MeterView.
            view.SetOuterColor(Color.ParseColor("#544aa6"));
            view.SetInnerColor(Color.ParseColor("#79c969"));
            return view;
        }

        public static MeterView AsReinforcement(this MeterView view)
        {
            view.SetOuterColor(Color.ParseColor("#49a5e5"));
            view.SetInnerColor(Color.ParseColor("#79c969"));
            return view;
        }

        public static IBinding Bind(this MeterView view, Meter model)
        {
            return new MeterBinding(view, model);
        }

        public class MeterBinding : IBinding
        {
            /// <summary>
            /// The bindings are kept here so that Detach can release each one it created.
            /// </summary>
            private readonly Binding[] inner;

            public MeterBinding(MeterView view, Meter model)
            {
                View = view;
                Model = model;

                // Each WhenSourceChanges callback reads the current model value and passes it to
                // the matching MeterView setter.
                inner = new Binding[]
                {
                    this.SetBinding(() => Model.Loading).WhenSourceChanges(() => View.SetLoading(Model.Loading)),
                    this.SetBinding(() => Model.Completion).WhenSourceChanges(() => View.SetOuterValue(Model.Completion, true)),
                    this.SetBinding(() => Model.Total).WhenSourceChanges(() => View.SetInnerValue(Model.Total, true))
                };
            }

            public MeterView View { get; }

            public Meter Model { get; }

            public void Detach()
            {
                Array.ForEach(inner, b => b.Detach());
            }
        }
    }
}
