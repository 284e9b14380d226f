/*
 * Shows the sponsor's products as a paged list of topic cards that reuse the item_case layout. The
 * fragment takes its view model from the parent SponsorViewFragment and creates the RecyclerView
 * in OnCreateView. In OnViewStateRestored it wraps ViewModel.Topics in an Adapter, and in
 * OnDestroyView it tears both down. The adapter reads Collection.Items by position and hands each
 * topic to a ProductViewHolder. On every bind the holder first hides all optional parts of the
 * card, then shows the header, main area and image strip. When the topic has no images it shows a
 * placeholder tinted with the specialty colour. Tapping a card passes the topic at that position
 * to ViewModel.OpenTopic.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.DataContracts.Topics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Sponsors;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Adapters.Dashboard;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;
using HObject = Java.Lang.Object;

namespace Nornetix.UI.Droid.Features.Sponsors
{
    public class ProductsTabFragment : BaseViewModelFragment2<ProductsTabViewModel>
    {
        private RecyclerView recyclerView;
        private Adapter adapter;

        public override ProductsTabViewModel GetModelInstance()
        {
            // The cast throws unless the parent fragment is a SponsorViewFragment.
            return ((SponsorViewFragment) ParentFragment).ViewModel.ProductsTab;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            recyclerView = new RecyclerView(Context);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            recyclerView.HasFixedSize = true;

            return recyclerView.MakeFrame();
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);

            // A new adapter is created each time view state is restored, so clicks always route to
            // the current view model's OpenTopic.
            adapter = new Adapter(ViewModel.Topics) { OnEventClick = ViewModel.OpenTopic };
            recyclerView.SetAdapter(adapter);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Pairs with the adapter created in OnViewStateRestored; the adapter and the
            // RecyclerView are released after the base teardown.
            adapter.Destroy();
            recyclerView.DispatchDestroy();
        }

        private class Adapter : InfiniteCollectionAdapter<TopicContract>
        {
            public Adapter(InfiniteCollectionEx<TopicContract> collection) : base(collection)
            {
            }

            public Action<TopicContract> OnEventClick { get; set; }

            /// <summary>
            /// The position indexes Collection.Items directly, and all card content comes from
            /// SetEvent.
            /// </summary>
            protected override void OnBindItemViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var model = Collection.Items[position];
                var viewHolder = (ProductViewHolder)holder;

                viewHolder.SetEvent(model);
            }

            protected override RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
            {
                var holder = ProductViewHolder.Create(parent);
                // The topic is looked up at the position supplied on each click, so a recycled
                // holder opens the topic it is showing now.
                holder.OnClick((_, position) => { OnEventClick?.Invoke(Collection.Items[position]); });
                return holder;
            }

            private class ProductViewHolder : RecyclerView.ViewHolder
            {
                private readonly TextView headerTitle;
                private readonly ImageView headerIcon;
                private readonly LinearLayout headerView;
                private readonly RecyclerView recyclerImage;
                private readonly View mainView;
                private readonly View itemView;
                private readonly View emptyTopicView;
                private readonly TextView emptyTopicLabel;
                private readonly ImageView emptyTopicIcon;

                /// <summary>
                /// Rebuilt on every SetEvent and passed to the image adapter, so image taps use the
                /// closure of the latest bind.
                /// </summary>
                private System.Action<string> showSearchItem;

                /// <summary>
                /// Keeps the last non-null model given to SetEvent; the header title, icon and
                /// colour are read from it.
                /// </summary>
                private TopicContract currentModel;

                public static ProductViewHolder Create(ViewGroup parent)
                {
                    // Wraps the inflated card using WithFrame, set up with WidthOfParent and
                    // HeightOfSelf.
                    return new ProductViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_case, parent, false)
                        .WithFrame(x =>
                        {
                            return x.WidthOfParent()
                                .HeightOfSelf();
                        }));
                }

                private ProductViewHolder(View itemView) : base(itemView)
                {
                    this.itemView = itemView;
                    headerTitle = itemView.FindViewById<TextView>(Resource.Id.card_title);
                    headerIcon = itemView.FindViewById<ImageView>(Resource.Id.item_card_type_image);
                    headerView = itemView.FindViewById<LinearLayout>(Resource.Id.card_header);
                    recyclerImage = itemView.FindViewById<RecyclerView>(Resource.Id.rec_images);
                    SetupImagesRecycler();

                    mainView = itemView.FindViewById(Resource.Id.card_main);
                    emptyTopicView = itemView.FindViewById(Resource.Id.item_product_empty_topic);
                    emptyTopicLabel = emptyTopicView.FindViewById<TextView>(Resource.Id.item_product_empty_topic_label);
                    emptyTopicIcon = emptyTopicView.FindViewById<ImageView>(Resource.Id.item_product_empty_topic_icon);
                }

                private EventHandler ContentClickHandler { get; set; }

                public Action<TopicContract> ShowSearchItem { get; set; }

                private void SetupImagesRecycler()
                {
                    // A horizontal, non-reversed strip for the topic's primary images.
                    var layoutManager = new LinearLayoutManager(itemView.Context, LinearLayoutManager.Horizontal, false);
                    recyclerImage.SetLayoutManager(layoutManager);
                }

                /// <summary>
                /// Order matters for reuse. PrepareForReuse unhooks the previous click handler
                /// before a new one is attached, so a recycled card never stacks handlers. It also
                /// hides every optional part before this method shows the header, main area and
                /// images again.
                /// </summary>
                public void SetEvent(TopicContract model)
                {
                    if (model != null)
                    {
                        currentModel = model;
                    }

                    PrepareForReuse();

                    showSearchItem = p => { ShowSearchItem?.Invoke(model); };
                    ContentClickHandler = Weak.EventHandler<ProductViewHolder>(this, me => showSearchItem?.Invoke(null));

                    itemView.Click += ContentClickHandler;

                    headerTitle.Text = currentModel.Title;
                    headerIcon.SetImageResource(currentModel.IsSponsorProductPlate ? Resource.Drawable.ic_sponsor : Resource.Drawable.ic_case_type_topiccase);

                    // The specialty colour is a string from the current colour schema, parsed by
                    // Color.ParseColor. It colours the header background and is reused to tint the
                    // empty-topic icon and label.
                    var color = Android.Graphics.Color.ParseColor(Nornetix.Core.Presentation.Common.UITheme.ColorSchema.Current.GetSpecialtyColor(currentModel.Speciality.Id));
                    headerView.SetBackgroundColor(color);
                    mainView.Visibility = ViewStates.Visible;
                    ShowImages(model.PrimaryImages.Select(x => x.Url).ToList());

                    // PrepareForReuse has already hidden the empty-topic view, so it appears only
                    // for topics without primary images.
                    if (!model.PrimaryImages.Any())
                    {
                        emptyTopicView.Visibility = ViewStates.Visible;
                        emptyTopicIcon.SetColorFilter(color);
                        emptyTopicLabel.SetTextColor(color);
                    }
                }

                /// <summary>
                /// Every card part is collapsed here, including card_main, which SetEvent makes
                /// visible again. Ids missing from the layout come back null, and HideViews skips
                /// them.
                /// </summary>
                private void PrepareForReuse()
                {
                    if (ContentClickHandler != null)
                    {
                        itemView.Click -= ContentClickHandler;
                    }

                    var viewsToHide = new[]
                    {
                        itemView.FindViewById<LinearLayout>(Resource.Id.card_caption),
                        itemView.FindViewById(Resource.Id.card_images_container),
                        itemView.FindViewById(Resource.Id.card_main),
                        itemView.FindViewById(Resource.Id.card_topic_name_panel),
                        itemView.FindViewById(Resource.Id.card_topic_panel),
                        itemView.FindViewById(Resource.Id.card_description_layout),
                        itemView.FindViewById(Resource.Id.view_divider_first),
                        itemView.FindViewById(Resource.Id.view_divider_second),
                        itemView.FindViewById(Resource.Id.card_stats),
                        itemView.FindViewById(Resource.Id.item_product_empty_topic),
                    };

                    HideViews(viewsToHide);
                }

                private void HideViews(View[] viewsToHide)
                {
                    foreach (var view in viewsToHide)
                    {
                        if (view != null)
                        {
                            view.Visibility = ViewStates.Gone;
                        }
                    }
                }

                /// <summary>
                /// A non-empty list gets a new ImageRecyclerAdapter on every bind, which also
                /// receives showSearchItem for taps. An empty list clears the child views and
                /// collapses the strip so no stale images stay from an earlier topic.
                /// </summary>
                private void ShowImages(System.Collections.Generic.IEnumerable<string> images)
                {
                    if (images.Any())
                    {
                        var adapter = new ImageRecyclerAdapter(images, showSearchItem);
                        recyclerImage.SetAdapter(adapter);

                        recyclerImage.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        recyclerImage.RemoveAllViewsInLayout();
                        recyclerImage.Visibility = ViewStates.Gone;
                    }
                }
            }
        }
    }
}
