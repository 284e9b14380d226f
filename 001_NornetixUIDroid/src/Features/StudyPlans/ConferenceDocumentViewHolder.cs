/*
 * Holds one document row in a RecyclerView list. Bind writes the file's name into the title text,
 * and Separator exposes the divider view. A tap on the row runs whatever OnClick holds at that
 * moment. Create inflates the document layout and passes it to the public constructor.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Files;
using File = Nornetix.Core.Data.Files.File;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    public class ConferenceDocumentViewHolder : RecyclerView.ViewHolder, IDecoratedItem
    {
        private readonly TextView _title;
        
        public ConferenceDocumentViewHolder(View itemView) : base(itemView)
        {
            _title = itemView.FindViewById<TextView>(Resource.Id.title);
            Separator = itemView.FindViewById(Resource.Id.separator);

            // A null OnClick makes the tap a no-op.
            itemView.Click += (sender, e) => { OnClick?.Invoke(); };
        }
        
        public View Separator { get; }
        
        public System.Action OnClick { get; set; }

        public void Bind(File data)
        {
            _title.Text = data.Name;
        }

        public static ConferenceDocumentViewHolder Create(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_study_plan_document, parent, false);
            return new ConferenceDocumentViewHolder(view);
        }
    }
}
