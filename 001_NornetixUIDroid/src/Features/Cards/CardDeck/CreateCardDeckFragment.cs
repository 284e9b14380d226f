/*
 * Builds the screen for creating a card deck. The fragment inflates a layout that holds a list and
 * a bottom bar, attaches a tree-backed adapter to the list, and keeps the available-card count
 * text in step with the view model. The adapter's tree has three nodes that all carry the same
 * view model: a collapsed header with a number-picker child, and a text-input node after it. Each
 * node's type number decides which view holder is created and bound for it. The picker writes the
 * chosen card count to that view model and the input writes the deck name, so both values sit on
 * the object whose Create command the proceed button runs.
 */
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Features.Cards.CardDeck.Helpers;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Recycling;
using static AndroidX.RecyclerView.Widget.RecyclerView;
using Android.Views;
using Android.Widget;
using System.Linq.Expressions;
using Nornetix.CrossCutting.Data;
using GalaSoft.MvvmLight.Helpers;

namespace Nornetix.UI.Droid.Features.Cards.CardDeck
{
    [NavigatableFragment(typeof(CreateCardDeckViewModel),
    HostInActivity = true)]
    public class CreateCardDeckFragment : BaseViewModelFragment2<CreateCardDeckViewModel>, INavigationItemHost
    {
        /// <summary>
        /// These views are looked up in OnCreateView and stay null until it runs, so OnViewCreated
        /// and the bind helpers rely on that call order.
        /// </summary>
        ViewGroup mainView;
        RecyclerView recyclerView;
        /// <summary>
        /// The adapter is stored on the fragment instance, so a later view of the same fragment
        /// reuses it.
        /// </summary>
        CreateCardDeckRecyclerViewAdapter adapter;
        Button proceedButton;
        LinearLayout proceedBottomBar;
        TextView availableCount;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public CreateCardDeckFragment() : base() { }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The layout is inflated without a parent, so the root's own layout_ attributes are
            // not applied; the fragment framework attaches the returned view to the container.
            mainView = (ViewGroup)inflater.Inflate(Resource.Layout.screen_cards_create_deck, null);

            recyclerView = mainView.FindViewById<RecyclerView>(Resource.Id.recycler_view);
            // A LinearLayoutManager with default settings lays the rows out as a single vertical
            // list.
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

            proceedButton = mainView.FindViewById<Button>(Resource.Id.proceedButton);
            proceedBottomBar = mainView.FindViewById<LinearLayout>(Resource.Id.bottomBar);
            availableCount = mainView.FindViewById<TextView>(Resource.Id.availableCount);

            return mainView;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The adapter is attached first, so the list has content as soon as the view exists.
            BindFilterings();

            // Each change to TotalCardsAvailable on the view model rewrites the count text through
            // BindTotal.
            var totalChangedBindings = this.SetBinding(() => ViewModel.TotalCardsAvailable)
                .WhenSourceChanges(() => BindTotal());

            // Adding the binding to Bindings keeps a reference to it; an MvvmLight binding with no
            // reference can be collected and stop updating.
            Bindings.Add(totalChangedBindings);

            // Clicks on the proceed button run the view model's Create command.
            proceedButton.SetCommandEx("Click", ViewModel.Create);
        }

        private void BindFilterings()
        {
            // The adapter is built only for the first view. On later views the same adapter, with
            // its tree and expand state, goes onto the new RecyclerView.
            if (adapter == null)
            {
                adapter = new CreateCardDeckRecyclerViewAdapter(ViewModel);
                recyclerView.SetAdapter(adapter);
            }
            else
            {
                recyclerView.SetAdapter(adapter);
            }

            proceedBottomBar.Visibility = ViewStates.Visible;
        }

        private void BindTotal()
        {
            // The total is passed as a string, and TextHelper puts it into the TextView.
            TextHelper.SetCountValue(ViewModel.TotalCardsAvailable.ToString(), availableCount);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }
    }

    /// <summary>
    /// Shows a fixed tree of nodes. Each node's NodeType is also used as the RecyclerView view
    /// type, so the three constants must stay distinct and match the switch cases below.
    /// </summary>
    public class CreateCardDeckRecyclerViewAdapter : TreeAdapter
    {
        const int CreateCardDeckHeaderViewType = 1;
        const int NumberPickerItemViewType = 2;
        const int InputItemViewType = 3;
        public CreateCardDeckRecyclerViewAdapter(CreateCardDeckViewModel viewModel)
            : base()
        {
            // The header's expand/collapse decoration is registered before the tree is set.
            AddDecoration(CreateCardDeckHeaderViewHolder.CreateExpandCollapseInteraction());

            SetTree(BuildTree(viewModel));
        }

        public override int GetNodeViewType(Node node)
        {
            // Nodes built in BuildTree only use the three constants below as their type.
            return node.NodeType;
        }

        public override ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
        {
            switch (viewType)
            {
                case CreateCardDeckHeaderViewType: return CreateCardDeckHeaderViewHolder.Create(parent);

                case NumberPickerItemViewType: return NumberPickerItemViewHolder.Create(parent);

                case InputItemViewType: return InputItemViewHolder.Create(parent);

                default: return null;
            }
        }

        public override void OnBindNodeViewHolder(ViewHolder holder, Node node)
        {
            // The holder's view type comes from GetNodeViewType, so each cast matches the holder
            // type that OnCreateNodeViewHolder made for that value.
            switch (holder.ItemViewType)
            {
                case CreateCardDeckHeaderViewType:
                    var createCardDeckHeaderViewHolder = (CreateCardDeckHeaderViewHolder)holder;
                    OnBindCreateCardDeckHeaderViewHolder(node, createCardDeckHeaderViewHolder);
                    break;

                case NumberPickerItemViewType:
                    var numberPickerItemViewHolder = (NumberPickerItemViewHolder)holder;
                    OnBindNumberPickerItemViewHolder(node, numberPickerItemViewHolder);
                    break;

                case InputItemViewType:
                    var inputItemViewHolder = (InputItemViewHolder)holder;
                    OnBindInputItemViewHolder(node, inputItemViewHolder);
                    break;
            }
        }

        private void OnBindInputItemViewHolder(Node node, InputItemViewHolder inputItemViewHolder)
        {
            inputItemViewHolder.Initialize(node);
        }

        private void OnBindCreateCardDeckHeaderViewHolder(Node node, CreateCardDeckHeaderViewHolder createCardDeckHeaderViewHolder)
        {
            createCardDeckHeaderViewHolder.Initialize(node);
        }

        private void OnBindNumberPickerItemViewHolder(Node node, NumberPickerItemViewHolder numberPickerItemViewHolder)
        {
            numberPickerItemViewHolder.Initialize(node);
        }

        private Tree BuildTree(CreateCardDeckViewModel viewModel)
        {
            var tree = new Tree();

            // The header starts collapsed, with the picker node as its only child.
            var headerNode = new Node
            {
                NodeType = CreateCardDeckHeaderViewType,
                Expanded = false,
                Data = viewModel,
            };

            var pickerNode = new Node
            {
                NodeType = NumberPickerItemViewType,
                Data = viewModel,
            };

            // The picker sits under the header, while the input node is a top-level sibling placed
            // after the header.
            headerNode.Children.Add(pickerNode);
            tree.Children.Add(headerNode);

            var inputNode = new Node
            {
                NodeType = InputItemViewType,
                Expanded = true,
                Data = viewModel,
            };

            tree.Children.Add(inputNode);
            return tree;
        }
    }

    public class InputItemViewHolder : RecyclerView.ViewHolder, IExpandable
    {
        private CreateCardDeckViewModel ViewModel { get; set; }

        public EditText InputField { get; }

        public InputItemViewHolder(View itemView)
            : base(itemView)
        {
            InputField = itemView.FindViewById<EditText>(Resource.Id.editText);
        }

        public static InputItemViewHolder Create(ViewGroup parent)
        {
            return new InputItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_create_cards_deck_input_field, parent, false));
        }

        public virtual void Initialize(Node node)
        {
            // Every node in the tree carries the same view model, so this is the shared instance.
            ViewModel = node.GetData<CreateCardDeckViewModel>();

            InputField.AfterTextChanged += InputField_AfterTextChanged;
        }

        private void InputField_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            // Each text change copies the field's full current text into DeckName.
            var editText = (TextView)sender;
            ViewModel.DeckName = editText.Text;
        }

        /// <summary>
        /// IExpandable requires this method; the input row has no expand state to show.
        /// </summary>
        public void SetExpanded(bool expanded, bool animated = false)
        {

        }
    }

    public class NumberPickerItemViewHolder : RecyclerView.ViewHolder
    {
        private CreateCardDeckViewModel ViewModel { get; set; }        

        private NumberPicker Picker { get; set; }

        public NumberPickerItemViewHolder(View itemView)
            : base(itemView)
        {
            Picker = itemView.FindViewById<NumberPicker>(Resource.Id.numberPicker);
        }

        public static NumberPickerItemViewHolder Create(ViewGroup parent)
        {
            return new NumberPickerItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_create_cards_deck_setting_number_picker, parent, false));
        }

        public virtual void Initialize(Node node)
        {
            ViewModel = node.GetData<CreateCardDeckViewModel>();

            InitNumberPicker();
        }

        private void InitNumberPicker()
        {
            // dont save picker state
            Picker.SaveEnabled = false;
            Picker.SaveFromParentEnabled = false;

            // setting number picker
            Picker.SetDisplayedValues(ViewModel.NumberOfCardsOptions.Select(x => x.ToString()).ToArray());
            // Picker indices run from 0 to the option count minus one, and the displayed strings
            // map each index to an option. For example, options {10, 20, 50} give indices 0 to 2
            // showing "10", "20" and "50".
            Picker.MinValue = 0;
            Picker.MaxValue = ViewModel.NumberOfCardsOptions.Length - 1;

            // highlight default selected
            var defaultItemIndex = Array.FindIndex(ViewModel.NumberOfCardsOptions, row => row == ViewModel.NumberOfCards);
            Picker.Value = defaultItemIndex;

            // setup event handler
            Picker.ValueChanged += Picker_ValueChanged;
        }

        private void Picker_ValueChanged(object sender, NumberPicker.ValueChangeEventArgs e)
        {
            // The new index is mapped back through the displayed strings and parsed. For example,
            // index 1 over "10", "20", "50" sets NumberOfCards to 20.
            var value = e.Picker.GetDisplayedValues()[e.NewVal];
            ViewModel.NumberOfCards = Convert.ToInt32(value);
        }
    }
}
