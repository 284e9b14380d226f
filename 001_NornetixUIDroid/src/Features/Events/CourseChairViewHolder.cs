/*
 * Builds and wires the list row for a course chair inside a tree-backed RecyclerView. Create
 * inflates the row layout, and the constructor looks up its avatar and text views, makes the
 * avatar oval, tags its impression location as CourseChair and gives it a plain colored image view
 * as content. CreateClickInteraction returns a decoration that the tree adapter can attach to
 * matching holders. Once attached, a tap on a row resolves the row's position to its tree node and
 * hands that node to the caller's callback.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Analytics;
using Nornetix.Core.Presentation.Events.EventModel.EventItems.Impl;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Sponsors;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.Events;

public class CourseChairViewHolder : RecyclerView.ViewHolder
{
    public CourseChairViewHolder(View itemView) : base(itemView)
    {
        ProfilePhoto = itemView.FindViewById<FeaturedAvatarView>(Resource.Id.avatar);
        // The enum value is stored as its integer in string form, so impressions from this avatar
        // are recorded under the course-chair location.
        ProfilePhoto!.Impression.Location = TargetLocationTypeEnum.CourseChair.IntStr();        
        ProfilePhoto.MakeOval();
       
        // The avatar gets a center-cropped image view with a flat background color as its content.
        var placeholder = new AppCompatImageView(itemView.Context);
        placeholder.SetScaleType(ImageView.ScaleType.CenterCrop);
        placeholder.SetBackgroundColor(Color.ParseColor("#d9d9d9"));        
        ProfilePhoto.PutAvatar(placeholder);
        
        Name = itemView.FindViewById<TextView>(Resource.Id.name);
        Specialty = itemView.FindViewById<TextView>(Resource.Id.institution);
        City = itemView.FindViewById<TextView>(Resource.Id.city);
    }

    public FeaturedAvatarView ProfilePhoto { get; }
    public TextView Name { get; }
    public TextView Specialty { get; }
    
    public TextView City { get; } 
    
    public static CourseChairViewHolder Create(ViewGroup parent)
    {       
        var inflater = LayoutInflater.From(parent.Context);
        // attachToRoot is false because RecyclerView adds the row itself; the parent is passed so
        // the layout's params are resolved against it.
        var v = inflater.Inflate(Resource.Layout.tmpl_event_coursechair_item, parent, false);
        return new CourseChairViewHolder(v);
    }
    
    public static ITreeNodeViewHolderDecoration CreateClickInteraction(Action<Node> callback)
    {
        return new ClickDecoration(callback);
    }

    private class ClickDecoration : ITreeNodeViewHolderDecoration
    {
        private readonly Action<Node> _callback;

        public ClickDecoration(Action<Node> callback)
        {
            _callback = callback;
        }
        
        private void Publication_Clicked(Node node)
        {
            var item = node.GetData<CourseChairItem>();
           
        }

        /// <summary>
        /// Lets the adapter skip this decoration for any holder type other than
        /// CourseChairViewHolder.
        /// </summary>
        public bool CanAttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder)
        {
            return holder is CourseChairViewHolder;
        }
        /// <summary>
        /// The cast relies on CanAttachTo having accepted the holder. The listener looks up the
        /// node by the clicked position at tap time, so it reports whichever node sits at that
        /// position then; a null callback makes the tap do nothing.
        /// </summary>
        public void AttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder)
        {
            (holder as CourseChairViewHolder)!.OnClick(AlternativeClickListener);
            return;

            void AlternativeClickListener(View _, int position)
            {
                var node = adapter.Tree.GetNode(position);
                _callback?.Invoke(node);
            }
        }        
    }
}
