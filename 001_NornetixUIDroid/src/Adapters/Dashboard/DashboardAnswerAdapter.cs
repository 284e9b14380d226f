/*
 * Shows exactly five identical rows that inflate ps_answer_item and bind no data; GetItem and
 * GetItemId both just return the row position.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;

namespace Nornetix.UI.Droid.Adapters.Dashboard
{
    public class DashboardAnswerAdapter : BaseAdapter
    {
        private readonly AppCompatActivity context;

        public override int Count => 5;

        public DashboardAnswerAdapter(AppCompatActivity context)
        {
            this.context = context;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// A recycled view is returned as is, since no row holds its own data. Otherwise the layout
        /// is inflated with attachToRoot false, so the list adds it to parent itself.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // reused view
            if (convertView != null)
            {
                return convertView;
            }

            return this.context.LayoutInflater.Inflate(Resource.Layout.ps_answer_item, parent, false);
        }
    }
}
