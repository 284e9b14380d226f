using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid
{
    /// <summary>
    /// A web page filling this frame. It tells its request state (busy while a page loads, normal
    /// once loaded, error when the page fails), its width on screen in dp, and can be covered by a
    /// busy indicator or by a retry overlay. Bound to a chart view model it loads the chart page and
    /// draws each new chart into it once the page is loaded.
    /// </summary>
    public class WebControl : FrameLayout, IBindable<WebControl, IGoogleChartViewModel>
    {
        private readonly WebView web;
        private readonly BehaviorSubject<RequestState> state = new BehaviorSubject<RequestState>(RequestState.Normal);
        private readonly ReplaySubject<int> width = new ReplaySubject<int>(1);
        private View reloadOverlay;
        private string url;
        private bool pageLoaded;
        private string pendingScript;

        public enum RequestState
        {
            Normal,
            Busy,
            Error
        }

        public WebControl(Context context) : base(context)
        {
            web = new WebView(context);
            web.Settings.JavaScriptEnabled = true;
            web.SetWebViewClient(new StateClient(this));
            AddView(web, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public IObservable<RequestState> CurrentState => state;

        /// <summary>
        /// The width the control has on screen, in dp, each time it changes.
        /// </summary>
        public IObservable<int> WidthChanged => width.DistinctUntilChanged();

        public void Load(Uri uri)
        {
            url = uri.ToString();
            pageLoaded = false;
            web.LoadUrl(url);
        }

        /// <summary>
        /// Loads the last page again.
        /// </summary>
        public void Retry()
        {
            RemoveReloadOverlay();

            if (url != null)
            {
                pageLoaded = false;
                web.LoadUrl(url);
            }
        }

        /// <summary>
        /// Runs the script in the page; a script given before the page is loaded runs when it is, and
        /// only the last one given runs.
        /// </summary>
        public void Run(string script)
        {
            pendingScript = script;

            if (pageLoaded)
            {
                RunPendingScript();
            }
        }

        /// <summary>
        /// Covers the control with a retry overlay; a tap on it removes the overlay and calls reload.
        /// </summary>
        public void SetNeedsReload(Action reload)
        {
            ViewStateExtensions.SetNormal(this);

            if (reloadOverlay != null)
            {
                return;
            }

            var overlay = new TextView(Context) { Text = Context.GetString(Resource.String.comment_retry), Gravity = GravityFlags.Center };
            overlay.SetBackgroundColor(Color.White);
            overlay.Click += (sender, args) =>
            {
                RemoveReloadOverlay();
                reload?.Invoke();
            };
            reloadOverlay = overlay;
            AddView(overlay, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        /// <summary>
        /// Covers the control with the busy indicator; a failed page keeps its retry overlay instead,
        /// until it is tapped.
        /// </summary>
        public void SetBusy(View indicator)
        {
            if (reloadOverlay == null)
            {
                ViewStateExtensions.SetBusy(this, indicator);
            }
        }

        public void SetNormal()
        {
            RemoveReloadOverlay();
            ViewStateExtensions.SetNormal(this);
        }

        public BehaviorSet<IGoogleChartViewModel, WebControl> BehaviorFor(IGoogleChartViewModel viewModel)
        {
            return new BehaviorSet<IGoogleChartViewModel, WebControl>(viewModel, this)
                .With<LoadAndReload>()
                .With((vm, v, s) =>
                {
                    v.WidthChanged.Subscribe(w => vm.Width = w).InScopeOf(s);
                    vm.Info.Subscribe(info => v.Run(vm.Script.Resolve(info.Data, info.Options))).InScopeOf(s);
                    v.Load(vm.Endpoint.Resolve());
                });
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            width.OnNext((int)(w / Context.Resources.DisplayMetrics.Density));
        }

        private void RunPendingScript()
        {
            if (pendingScript == null)
            {
                return;
            }

            var script = pendingScript;
            pendingScript = null;
            web.EvaluateJavascript(script, null);
        }

        private void RemoveReloadOverlay()
        {
            if (reloadOverlay == null)
            {
                return;
            }

            RemoveView(reloadOverlay);
            reloadOverlay = null;
        }

        private void OnPageStarted()
        {
            pageLoaded = false;
            state.OnNext(RequestState.Busy);
        }

        private void OnPageFinished()
        {
            // A page that failed also finishes; it stays in the error state.
            if (state.Value == RequestState.Error)
            {
                return;
            }

            pageLoaded = true;
            state.OnNext(RequestState.Normal);
            RunPendingScript();
        }

        private void OnPageFailed()
        {
            pageLoaded = false;
            state.OnNext(RequestState.Error);
        }

        /// <summary>
        /// Turns the page's progress into the control's request state.
        /// </summary>
        private class StateClient : WebViewClient
        {
            private readonly WebControl owner;

            public StateClient(WebControl owner)
            {
                this.owner = owner;
            }

            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                owner.OnPageStarted();
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                owner.OnPageFinished();
            }

            public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
            {
                base.OnReceivedError(view, request, error);

                // Only the page itself failing is an error of the control; a missing image is not.
                if (request == null || request.IsForMainFrame)
                {
                    owner.OnPageFailed();
                }
            }
        }

        /// <summary>
        /// Covers the control while the page or the view model is busy, and offers a retry when the
        /// page fails.
        /// </summary>
        public class LoadAndReload : IBehavior<ILoadable, WebControl>
        {
            public void Apply(ILoadable viewModel, WebControl view, CompositeDisposable subscriptions)
            {
                view.CurrentState
                    .Where(x => x == RequestState.Error)
                    .Subscribe(_ => view.SetNeedsReload(view.Retry))
                    .InScopeOf(subscriptions);

                view.CurrentState
                    .CombineLatest(viewModel.IsBusy, (requestState, isBusy) => (requestState, isBusy))
                    .Where(x => x.requestState != RequestState.Error)
                    .Subscribe(x =>
                    {
                        if (x.requestState == RequestState.Busy || x.isBusy)
                        {
                            view.SetBusy(new FullScreenBlockLoadingView(view.Context, 0.3f));
                        }
                        else
                        {
                            view.SetNormal();
                        }
                    })
                    .InScopeOf(subscriptions);
            }
        }

        /// <summary>
        /// Hands the control's width on screen to the view model.
        /// </summary>
        public class WidthFromUI : IBehavior<IWithRequiredWidth, WebControl>
        {
            public void Apply(IWithRequiredWidth viewModel, WebControl view, CompositeDisposable subscriptions)
            {
                view.WidthChanged
                    .Subscribe(w => viewModel.Width.DevicePoints = w)
                    .InScopeOf(subscriptions);
            }
        }

        /// <summary>
        /// Loads each page address the view model gives.
        /// </summary>
        public class ViewFromUrl : IBehavior<IWithContentFromUrl, WebControl>
        {
            public void Apply(IWithContentFromUrl viewModel, WebControl view, CompositeDisposable subscriptions)
            {
                viewModel.Content.Endpoint
                    .Subscribe(x => view.Load(x.Resolve()))
                    .InScopeOf(subscriptions);
            }
        }
    }
}
