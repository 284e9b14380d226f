/*
 * Shows a test screen with a progress bar and a "Process" button that grays out part of one fixed
 * video file. After processing, it logs the output's size and sample bytes and compares them with
 * a reference file. It then saves the result to the gallery, or logs that no output file was
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Features;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor
{
    [NavigatableFragment(typeof(VideoEditorTestViewModel), HostInActivity = true)]
    public class VideoEditorTestFragment : ReactiveFragment<VideoEditorTestViewModel>
    {
        /// <summary>
        /// Stacks the progress bar and a vertical column with spacing, a hidden feedback text view
        /// and the button, then reverses that layer list before handing it to the layout.
        /// </summary>
        public override View CreateView() {
            return new LayeredLayout() {
                Layers = new List<View>() {
                    new VideoProcessingProgressBarView(null).As(out VideoProcessingProgressBarView progressBarView),
                    new VerticalStackView() {
                        Items = new List<View>() {
                            16.Dp().OfSpace(),
                            new AppCompatTextView(Context).As(out AppCompatTextView feedbackView).Make(x => { x.Visibility = ViewStates.Gone; }),
                            new AppCompatButton(Context).Make(b => {
                                b.Text = "Process";
                                // The handler is async, so each click runs a full process, log and
                                // save cycle.
                                b.ObserveClick().Subscribe(
                                    async _ => {
                                        string input = @"/storage/emulated/0/Android/data/com.quatavia.Bullets.dev/files/Pictures/7eb89efa_c740_4771_83f6_6ef0e82e9d26.mp4";
                                        string originOfInput = $"/storage/emulated/0/Android/data/com.quatavia.Bullets.dev/files/Pictures/{Guid.NewGuid().ToString().Replace("-", "_")}.mp4";
                                        string origin = $"/storage/emulated/0/Android/data/com.quatavia.Bullets.dev/files/Pictures/adec564f_1b9c_47ee_a8ed_b9cac4e5ef1c.mp4";
                                        // A new GUID per click gives each run its own output name,
                                        // with dashes replaced by underscores.
                                        string newFileName = $"{Guid.NewGuid().ToString().Replace("-", "_")}.mp4";
                                        string tempOutput = $"/data/user/0/com.quatavia.Bullets.dev/cache/{Guid.NewGuid().ToString().Replace("-", "_")}.mp4";
                                        string output = $"/data/user/0/com.quatavia.Bullets.dev/cache/{newFileName}";
                                        // The wrapper calls chain onto the gray-out edit of input
                                        // into output: diagnostics, progress reported to
                                        // progressBarView, and performance timing logged. The
                                        // chain is awaited, so the checks below run only after it
                                        // completes.
                                        await VideoEditorFeatures
                                            .GrayOut(new EditVideoOperation(input, output), from: 200, till: 100, start: 200, end: 300)
                                            .EnableDiagnostic()
                                            .TrackProgressIn(progressBarView)
                                            .MeasurePerformance(CurrentLogger.Instance)
                                            .ToAsync()
                                            .InvokeAsync();

                                        // The checks below run only if the edit actually wrote the
                                        // output file.
                                        if (File.Exists(output)) {
                                            CurrentLogger.Instance.Debug($"File processed and saved into file system. {File.ReadAllBytes(output).Length}");

                                            // The comparison uses the separate origin file, not
                                            // input.
                                            byte[] originOfFile = File.ReadAllBytes(origin);
                                            byte[] processedBytesOfFile = File.ReadAllBytes(output);

                                            CurrentLogger.Instance.Debug($"Origin: {originOfFile.Length:N}. Processed: {processedBytesOfFile.Length:N}.");
                                            // This counts distinct byte values, at most 256, not
                                            // the bytes that differ from the origin.
                                            CurrentLogger.Instance.Debug($"Number of different processed bytes: {processedBytesOfFile.Distinct().Count()}");

                                            // Skip(30).Take(10) logs the bytes at indices 30 to
                                            // 39, or fewer if the file is shorter.
                                            CurrentLogger.Instance.Debug("30-40 input: " + originOfFile.Skip(30).Take(10).Select(x => x.ToString()).JoinStringsWithoutSkipping(", "));
                                            CurrentLogger.Instance.Debug("30-40 output: " + processedBytesOfFile.Skip(30).Take(10).Select(x => x.ToString()).JoinStringsWithoutSkipping(", "));

                                            Compare(originOfFile, processedBytesOfFile);

                                            // The output is saved under newFileName, the same name
                                            // used for the cached file.
                                            new SaveVideoIntoGallery(Context, output, newFileName).FailSafe().Invoke();
                                        }
                                        else {
                                            CurrentLogger.Instance.Debug("File is not saved into file system for some reason.");
                                        }
                                    }).InScopeOf(Subscriptions); 
                            })
                        }
                    }
                }.InReverse()
            };
        }

        /// <summary>
        /// Logs the index of the first byte where the two arrays differ, or logs a match if none is
        /// found.
        /// </summary>
        public void Compare(byte[] source, byte[] dest) {
            // Only the shorter length is scanned. For example, [1,2,3] against [1,5] logs position
            // [1], but [1,2,3] against [1,2] reaches the end and is reported as similar.
            for (int i = 0; i < Math.Min(source.Length, dest.Length); i++) {
                if (source[i] != dest[i]) {
                    CurrentLogger.Instance.Debug($"Source is different from target at position [{i}]");
                    // Returning here keeps the "similar" message from also being logged.
                    return;
                }
            }

            CurrentLogger.Instance.Debug("Source is similar to target.");
        }
    }
}
