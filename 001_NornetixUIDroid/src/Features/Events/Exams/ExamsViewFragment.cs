/*
 * Shows an event's exams as one scrolling list: a banner row followed by one row per exam, joined
 * through a ConcatAdapter. Once the view exists, bindings push changes of the view model's Event
 * into the banner and changes of its Exams into the adapter. The exams then load while a busy
 * overlay hides the list. Tapping a row hides the list again and asks the view model to run or
 * view that test by its code. A failure in the load or the tap goes to the exception handler, and
 * the list is shown again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Events;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.Events.Exams
{
    [NavigatableFragment(typeof(ExamsViewModel))]
    public class ExamsViewFragment : BaseViewModelFragment2<ExamsViewModel>, INavigationItemHost
    {
        #region Private Fields

        private TopBannerView _banner;
        private RecyclerView _recyclerView;
        private RelativeLayout _mainView;
        private ExamsAdapter _adapter;

        #endregion

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The RecyclerView is built in code, and MakeRelative's result becomes both the root
            // view and _mainView, the view that the busy state is applied to.
            _recyclerView = new RecyclerView(container.Context);
            _recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            // With view-type isolation off, each adapter's view types are used as they are, so the
            // banner's type and the exam rows' types must stay distinct.
            _recyclerView.SetAdapter(new ConcatAdapter(
                new ConcatAdapter.Config.Builder().SetIsolateViewTypes(false).Build(),
                new SimpleViewAdapter(Resource.Id.layout_top_banner, _banner = new TopBannerView(Context)),
                _adapter = new ExamsAdapter(ViewModel, OnListItemClick)
            ));
            return _mainView = _recyclerView.MakeRelative();
        }

        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Bindings.Add(this.SetBinding(() => ViewModel.Event).WhenSourceChanges(() =>
            {
                _banner.SetEvent(ViewModel.Event);
            }));
            // The adapter holds its own copy of the exams, so until this rebuilds it, ItemCount
            // stays 0 and no exam rows appear.
            Bindings.Add(this.SetBinding(() => ViewModel.Exams).WhenSourceChanges(() =>
            {
                _adapter.NotifyMapChanged();
            }));

            // The bindings are set up before loading, so the loaded Event and Exams reach the
            // banner and the list.
            await Initialize();
        }

        private async Task Initialize()
        {
            ShowLoadingIndicator();

            try
            {
                await ViewModel.LoadEventExams();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e, true);
            }
            finally
            {
                HideLoadingIndicator();
            }
        }

        private void ShowLoadingIndicator()
        {
            _mainView.SetBusy();
            // Invisible rather than Gone keeps the list's layout space while the overlay is shown.
            _recyclerView.Visibility = ViewStates.Invisible;
        }

        private void HideLoadingIndicator()
        {
            _mainView.SetNormal();
            _recyclerView.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// A try/finally surrounds the call, so if RunOrView throws, the overlay still hides and
        /// the list shows again.
        /// </summary>
        private async Task OnListItemClick(Test test)
        {
            ShowLoadingIndicator();

            try
            {
                await ViewModel.RunOrView(test.TestCode);
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e, true);
            }
            finally
            {
                HideLoadingIndicator();
            }
        }

        #region Nested Types

        private class ExamsAdapter : RecyclerAdapter
        {
            /// <summary>
            /// A snapshot taken in NotifyMapChanged. It is null until the first call, and ItemCount
            /// treats null as 0.
            /// </summary>
            private IList<Test> _exams;
            private readonly Func<Test, Task> _onExamClick;

            private ExamsViewModel _model { get; }

            public ExamsAdapter(ExamsViewModel model, Func<Test, Task> onExamClick)
            {
                _onExamClick = onExamClick;
                _model = model;
            }

            #region RecyclerView.Adapter overrides

            public override int ItemCount => _exams?.Count ?? 0;

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var exam = _exams[position];
                var viewHolder = (ExamViewHolder)holder;
                viewHolder.UpdateData(exam);

                if (_onExamClick != null)
                {
                    // The lambda captures this position's exam, so a recycled holder is pointed at
                    // the new exam on every bind.
                    viewHolder.OnClick = () => _onExamClick(exam);
                }
            }

            #endregion

            public void NotifyMapChanged()
            {
                // ToList copies the collection, so the rows keep matching the indexes the adapter
                // reports until the next notify, and a null Exams gives an empty list.
                // NotifyDataSetChanged then rebinds every row; going from 3 exams to 5 makes
                // ItemCount 5.
                _exams = _model.Exams?.ToList() ?? new List<Test>();
                NotifyDataSetChanged();
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                // Every exam row uses the same holder and layout.
                return ExamViewHolder.Create(parent);
            }
        }

        #endregion
    }
}
