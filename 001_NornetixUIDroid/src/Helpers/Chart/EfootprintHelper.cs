/*
 * Builds an OxyPlot bubble chart from a BubbleChart view model and assigns it to a PlotView. The
 * model is built inside a posted runnable, so the work runs from the view's message queue. The
 * chart has two fixed axes and seven groups of bubbles, each with colours parsed from string
 * resources. Tapping a bubble opens the PubMed article for the bubble's pmid through a navigation
 * service that is looked up lazily. One or two filled rectangles showing e-footprint values are
 * placed at the lower right. A private annotation class draws each bubble and saves its screen
 * rectangle during rendering, and touch hit-testing uses that rectangle.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using Android.Content;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Presentation;
using Nornetix.CrossCutting;
using Nornetix.Shared.Helpers;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Xamarin.Android;
using Android.Views;

namespace Nornetix.UI.Droid.Helpers.Chart
{
    public static class EfootprintHelper
    {
        /// <summary>
        /// Bubble z values are multiplied by this to give a radius in screen units, so z = 20 draws
        /// a circle with a radius of 10 pixels.
        /// </summary>
        private const double BubbleSizeScale = 0.5;
        /// <summary>
        /// Bubbles are moved by this amount: x or y above 1 is decreased and anything else is
        /// increased, so x = 5 becomes 4.99, x = 0 becomes 0.01 and x = 1 becomes 1.01.
        /// </summary>
        private const double CoordinateFix = 0.01;

        /// <summary>
        /// The left axis runs from 0 to 100 with ticks 0, 20 … 100, and the bottom axis runs from 0
        /// to 5 with ticks at every whole number.
        /// </summary>
        private const int LeftMax = 100;
        private const int LeftStep = 20;
        private const int TopMax = 5;
        private const int TopStep = 1;

        private static INavigationService navigationService;

        /// <summary>
        /// The service is resolved from ObjectFactory on first use and then cached in the static
        /// field, so no lookup happens until a bubble is tapped.
        /// </summary>
        private static INavigationService NavigationService =>
            navigationService ??= ObjectFactory.Instance.Get<INavigationService>();

        /// <summary>
        /// A null viewModel still yields a chart with both axes but with no bubbles and no value
        /// boxes.
        /// </summary>
        public static void DrawChart(this PlotView view, BubbleChart viewModel, bool showBlueAnnotation = false,
            bool isAgainstForButtonsNeeded = false)
        {
            view.Post(new Java.Lang.Runnable(() =>
            {
                view.Model = CreatePlotModel(view.Context, viewModel, showBlueAnnotation, isAgainstForButtonsNeeded);
            }));
        }

        private static PlotModel CreatePlotModel(Context context, BubbleChart viewModel, bool showBlueAnnotation, bool isAgainstForButtonsNeeded)
        {
            var margin = 5;
            var fontSize = 12;
            // Tick labels use 8 × 1.2 = 9.6, while both axis titles use fontSize 12.
            var largeFontSize = 8 * 1.2;
            var commonColor = GetColor(context, Resource.String.commonLineColor);
            var plotModel = new PlotModel
            {
                IsLegendVisible = false,
                LegendBorderThickness = 0,
                PlotAreaBorderThickness = new OxyThickness(0),
                PlotAreaBorderColor = OxyColors.Transparent
            };

            // Zoom and pan are off on both axes, so the visible range always stays at the fixed
            // limits.
            var leftAxis = new LinearAxis
            {
                Position = AxisPosition.Left,
                IsAxisVisible = true,
                Title = context.Resources.GetString(Resource.String.patients_text),
                TitleFontSize = fontSize,
                AxisTitleDistance = margin,
                TitleColor = commonColor,
                TextColor = commonColor,
                FontSize = largeFontSize,
                Minimum = 0,
                Maximum = LeftMax,
                MajorStep = LeftStep,
                MinorStep = LeftStep,
                TicklineColor = commonColor,
                AxislineColor = commonColor,
                AxislineStyle = LineStyle.Solid,
                LabelFormatter = d => d.ToString(CultureInfo.InvariantCulture) + "%",
                IsZoomEnabled = false,
                IsPanEnabled = false
            };
            // This axis is placed at the bottom of the plot area and carries the e-footprint scale
            // from 0 to 5.
            var topAxis = new LinearAxis
            {
                Position = AxisPosition.Bottom,
                IsAxisVisible = true,
                Minimum = 0,
                Maximum = TopMax,
                MajorStep = TopStep,
                MinorStep = TopStep,
                TicklineColor = commonColor,
                FontSize = largeFontSize,
                Title = context.Resources.GetString(Resource.String.efootprint_meter),
                TitleFontSize = fontSize,
                AxisTitleDistance = margin,
                TitleColor = commonColor,
                TextColor = commonColor,
                AxislineColor = commonColor,
                AxislineStyle = LineStyle.Solid,
                IsZoomEnabled = false,
                IsPanEnabled = false
            };

            plotModel.Axes.Add(topAxis);
            plotModel.Axes.Add(leftAxis);

            if (viewModel != null)
            {
                // Within a layer, OxyPlot renders annotations in list order, so groups added later
                // draw over earlier ones where they overlap.
                AddCircleChart(viewModel.NotVotedBubbles, plotModel, GetColor(context, Resource.String.no_vote_fill),
                    GetColor(context, Resource.String.no_vote_stroke));

                // Biased groups get a transparent fill, so only their outlines show; groups that
                // are not biased are filled.
                AddCircleChart(viewModel.BiasedBubbles, plotModel, OxyColors.Transparent,
                    GetColor(context, Resource.String.biased_stroke));

                AddCircleChart(viewModel.NotBiasedBubbles, plotModel, GetColor(context, Resource.String.not_biased_fill),
                    GetColor(context, Resource.String.not_biased_stroke));

                AddCircleChart(viewModel.BiasedBubblesFor, plotModel, OxyColors.Transparent,
                       GetColor(context, Resource.String.biased_for_stroke));

                AddCircleChart(viewModel.NotBiasedBubblesFor, plotModel, GetColor(context, Resource.String.not_biased_for_fill),
                   GetColor(context, Resource.String.not_biased_for_stroke));

                AddCircleChart(viewModel.BiasedBubblesAgainst, plotModel, OxyColors.Transparent,
                  GetColor(context, Resource.String.biased_against_stroke));

                AddCircleChart(viewModel.NotBiasedBubblesAgainst, plotModel, GetColor(context, Resource.String.not_biased_against_fill),
                  GetColor(context, Resource.String.biased_against_stroke));

                // With buttons needed, two boxes sit side by side: "against" spans x 3 to 4 and
                // "for" spans x 4.05 to 5.05, both from y 1 to 25, leaving a 0.05 gap between
                // them.
                if (isAgainstForButtonsNeeded)
                {
                    // Both boxes use the orange colour for stroke and fill; only their text
                    // colours differ.
                    var borderColor = GetColor(context, Resource.String.colorEFootPrintOrangeSquare);
                    var againstButton = new PolygonAnnotation
                    {
                        Layer = AnnotationLayer.BelowAxes,
                        StrokeThickness = 5,
                        Stroke = borderColor,
                        LineStyle = LineStyle.Automatic,
                        Fill = borderColor,
                        Text = viewModel.EFootPrintValueAgainst,
                        TextColor = GetColor(context, Resource.String.colorEFootPrintAgainstTextColor),
                        FontSize = 20,
                    };
                    // The points are in data coordinates, so the box scales with the axes rather
                    // than keeping a pixel size.
                    againstButton.Points.Add(new DataPoint(3, 1));
                    againstButton.Points.Add(new DataPoint(4, 1));
                    againstButton.Points.Add(new DataPoint(4, 25));
                    againstButton.Points.Add(new DataPoint(3, 25));
                    plotModel.Annotations.Add(againstButton);

                    var forButton = new PolygonAnnotation
                    {
                        Layer = AnnotationLayer.BelowAxes,
                        StrokeThickness = 5,
                        Stroke = borderColor,
                        LineStyle = LineStyle.Automatic,
                        Fill = borderColor,
                        Text = viewModel.EFootPrintValueFor,
                        TextColor = GetColor(context, Resource.String.colorEFootPrintForTextColor),
                        FontSize = 20,
                    };
                    forButton.Points.Add(new DataPoint(4.05, 1));
                    forButton.Points.Add(new DataPoint(5.05, 1));
                    forButton.Points.Add(new DataPoint(5.05, 25));
                    forButton.Points.Add(new DataPoint(4.05, 25));
                    plotModel.Annotations.Add(forButton);
                }
                else
                {
                    // The single box covers x 4 to 5 and y 1 to 25 and shows the "for" value. With
                    // showBlueAnnotation it is blue with white text; otherwise it is orange with
                    // orange text.
                    plotModel.Annotations.Add(new PolygonAnnotation
                    {
                        Layer = AnnotationLayer.BelowAxes,
                        StrokeThickness = 5,
                        Stroke = GetColor(context, showBlueAnnotation ? Resource.String.colorEFootPrintBlueSquare : Resource.String.colorEFootPrintOrangeSquare),
                        LineStyle = LineStyle.Automatic,
                        Fill = GetColor(context, showBlueAnnotation ? Resource.String.colorEFootPrintBlueSquare : Resource.String.colorEFootPrintOrangeSquare),
                        Text = viewModel.EFootPrintValueFor,
                        TextColor = showBlueAnnotation ? OxyColors.White : GetColor(context, Resource.String.colorEFootPrintOrange1),
                        FontSize = 20,
                        Points =
                        {
                            new DataPoint(4, 1),
                            new DataPoint(5, 1),
                            new DataPoint(5, 25),
                            new DataPoint(4, 25)
                        }
                    });
                }
            }
            return plotModel;
        }

        private static OxyColor GetColor(Context context, int id)
        {
            // The resource string is handed to OxyColor.Parse, so colour resources must hold a
            // string in a format OxyColor.Parse accepts.
            return OxyColor.Parse(context.Resources.GetString(id));
        }

        private static void AddCircleChart(IEnumerable<Bubble> bubbles, PlotModel plotModel, OxyColor fillColor,
            OxyColor strokeColor)
        {
            // Each bubble becomes one annotation. An empty sequence adds nothing, and a null
            // sequence throws when foreach starts.
            foreach (var biasedBubble in bubbles)
            {
                var bubleAnnotation = new BubbleAnnotation
                {
                    Layer = AnnotationLayer.BelowAxes,
                    X = biasedBubble.x > 1 ? biasedBubble.x - CoordinateFix : biasedBubble.x + CoordinateFix,
                    Y = biasedBubble.y > 1 ? biasedBubble.y - CoordinateFix : biasedBubble.y + CoordinateFix,
                    R = biasedBubble.z * BubbleSizeScale,
                    Fill = fillColor,
                    Stroke = strokeColor,
                    StrokeThickness = 1,
                    SelectionMode = SelectionMode.Single
                };
                // The lambda captures the loop's bubble, so each annotation opens its own pmid.
                // Setting Handled stops the plot from processing the touch any further.
                bubleAnnotation.TouchStarted += (s, e) =>
                {
                    e.Handled = true;
                    NavigationService.ShowPubmedArticle(biasedBubble.pmid);
                };

                plotModel.Annotations.Add(bubleAnnotation);
            }
        }

        /// <summary>
        /// Draws a circle whose centre is in data coordinates and whose radius is a fixed number of
        /// screen pixels, clipped to the plot area.
        /// </summary>
        private class BubbleAnnotation : ShapeAnnotation
        {
            /// <summary>
            /// Written in Render and read by HitTestOverride; before the first render it holds the
            /// default empty rectangle, so touches do not register.
            /// </summary>
            private OxyRect screenRectangle;

            public override void Render(IRenderContext rc)
            {
                base.Render(rc);

                var r = R;
                // The data point is changed to screen space and the rectangle is built around it.
                // A centre of (200,150) with R = 10 gives corners (190,140) and (210,160).
                var pt = this.Transform(X, Y);
                var p1 = new ScreenPoint(pt.X - r, pt.Y - r);
                var p2 = new ScreenPoint(pt.X + r, pt.Y + r);
                this.screenRectangle = new OxyRect(p1, p2);

                // Draw the clipped ellipse
                var clippingRect = this.GetClippingRect();
                rc.DrawClippedEllipse(
                    clippingRect,
                    this.screenRectangle,
                    this.GetSelectableFillColor(this.Fill),
                    this.GetSelectableColor(this.Stroke),
                    this.StrokeThickness);

                // AddCircleChart never sets Text, so bubbles built here draw no label.
                if (!string.IsNullOrEmpty(this.Text))
                {
                    // Without an explicit text position, the label is centred in the bubble's
                    // rectangle.
                    var textPosition = this.GetActualTextPosition(() => this.screenRectangle.Center);
                    rc.DrawClippedText(
                        clippingRect,
                        textPosition,
                        this.Text,
                        this.ActualTextColor,
                        this.ActualFont,
                        this.ActualFontSize,
                        this.ActualFontWeight,
                        this.TextRotation,
                        this.TextHorizontalAlignment,
                        this.TextVerticalAlignment);
                }
            }

            public double X { get; set; }

            public double Y { get; set; }

            public double R { get; set; }

            /// <inheritdoc />
            protected override HitTestResult HitTestOverride(HitTestArguments args)
            {
                // The test uses the bounding square, so a touch in a corner just outside the
                // circle still counts as a hit.
                if (this.screenRectangle.Contains(args.Point))
                {
                    return new HitTestResult(this, args.Point);
                }
                return null;
            }
        }
    }
}
