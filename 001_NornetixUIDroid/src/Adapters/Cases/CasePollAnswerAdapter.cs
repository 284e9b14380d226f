/*
 * Shows a poll's options as expandable rows, each option a parent row whose child row lists
 * references for that option. Tapping an option stores its id in the view model's
 * SelectedOptionId, unchecks the previously checked row and expands the chosen parent through the
 * overridden ExpandParent. That override first runs the base expansion on the parent handled last,
 * then on the new one. References are cached per option id, loaded into the view model, and
 * restored on attach when an option is already selected.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView;
using XamDroid.ExpandableRecyclerView;
using AndroidX.RecyclerView.Widget;
using Android.Content;
using Android.Views;

namespace Nornetix.UI.Droid.Adapters.Cases
{
    public class CasePollAnswerAdapter : BaseExpandAdapter<CaseUnVotedAnswerViewHolder, CaseEvidenceChildViewHolder, PollViewModel>
    {
        /// <summary>
        /// Indexed by parent order, so ParentItemList must list parents in the same order as these
        /// options.
        /// </summary>
        private readonly Option[] options;
        /// <summary>
        /// References per option id; an option with no entry binds to an empty list.
        /// </summary>
        private readonly Dictionary<int, IEnumerable<SearchResultItem>> references;

        private CaseUnVotedAnswerViewHolder checkedViewHolder;
        /// <summary>
        /// Parent last passed to the base expansion; compared by reference so repeated taps on one
        /// option do nothing.
        /// </summary>
        private IParentObject lastParentObject;

        public CasePollAnswerAdapter(Activity activity, List<IParentObject> parentItemList, PollViewModel viewModel) :
                base(activity, parentItemList, viewModel)
        {
            options = viewModel.Definition.Options;
            references = new Dictionary<int, IEnumerable<SearchResultItem>>();
        }

        public override CaseUnVotedAnswerViewHolder OnCreateParentViewHolder(ViewGroup parentViewGroup)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.CaseEvidenceVoting, parentViewGroup, false);
            return new CaseUnVotedAnswerViewHolder(view, UpdateSelected);
        }

        public override CaseEvidenceChildViewHolder OnCreateChildViewHolder(ViewGroup childViewGroup)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.CaseEvidenceReference, childViewGroup, false);
            return new CaseEvidenceChildViewHolder(view, AddReferences);
        }

        public override void OnBindParentViewHolder(CaseUnVotedAnswerViewHolder parentViewHolder, int position, object parentObject)
        {
            // Uses the index in ParentItemList rather than the adapter position, because the
            // position also counts visible child rows.
            var lastIndex = ParentItemList.IndexOf(parentObject as IParentObject);
            var option = options[lastIndex];
            parentViewHolder.UpdateData(option, position, ViewModel.GetSelectedOptionIndex());
            base.OnBindParentViewHolder(parentViewHolder, position, parentObject);
        }

        public override void OnBindChildViewHolder(CaseEvidenceChildViewHolder childViewHolder, int position, object childObject)
        {
            // Takes the option just above the child. For example, with the third option expanded
            // its child sits at position 3, which gives options[2].
            var option = options[position - 1];
            childViewHolder.Update(option,
                                    this.references.ContainsKey(option.Id)
                                       ? this.references[option.Id]
                                       : new List<SearchResultItem>());
            base.OnBindChildViewHolder(childViewHolder, position, childObject);
        }

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);
            // An option chosen earlier gets its view model references cached and its parent
            // expanded when the list attaches.
            if (ViewModel.SelectedOptionId.Value.HasValue)
            {
                this.references[ViewModel.SelectedOptionId.Value.Value] = ViewModel.References;
                ExpandParent(ViewModel.GetSelectedOptionIndex());
            }
        }

        public void ExpandParent(int parentPosition)
        {
            // Nothing expands unless the view model allows adding references.
            if (ViewModel.AllowsAddingReferences)
            {
                var parentObject = ParentItemList[parentPosition];
                var idx = _itemList.IndexOf(parentObject);
                ExpandParent(parentObject, idx);
            }
        }

        protected override void ExpandParent(IParentObject parentObject, int position)
        {
            // A negative position skips the same-parent check, which lets AddReferences re-run the
            // expansion of the current parent; both base calls then act on that same parent.
            if ((ReferenceEquals(this.lastParentObject, parentObject) == false) || position < 0)
            {
                if (this.lastParentObject != null)
                {
                    base.ExpandParent(this.lastParentObject, _itemList.IndexOf(this.lastParentObject));
                }
                this.lastParentObject = parentObject;
                base.ExpandParent(parentObject, _itemList.IndexOf(parentObject));
            }
        }

        protected override bool ShowParentBottomLine(int adapterPosition) => false;

        private void UpdateSelected(int id, CaseUnVotedAnswerViewHolder checkedViewHolder)
        {
            // Only a different holder triggers UnCheck of the old one, so re-tapping the checked
            // row keeps it checked.
            if (ReferenceEquals(this.checkedViewHolder, checkedViewHolder) == false)
            {
                this.checkedViewHolder?.UnCheck();
                this.checkedViewHolder = checkedViewHolder;
            }

            ViewModel.SelectedOptionId.Value = id;
            ExpandParent(ViewModel.GetSelectedOptionIndex());
        }

        private void AddReferences(int optionId, IEnumerable<SearchResultItem> referenceCollection, bool showChild)
        {
            if (references.ContainsKey(optionId))
            {
                references.Remove(optionId);
            }
            // The cached list for this option is replaced, and the view model's references are
            // reloaded with the same items.
            references[optionId] = referenceCollection;
            ViewModel.References.Load(referenceCollection);

            if (showChild)
            {
                // Zero add duration so re-showing the child row does not animate.
                RecyclerView.GetItemAnimator().AddDuration = 0L;
                ExpandParent(this.lastParentObject, -1);
            }
        }
    }
}
