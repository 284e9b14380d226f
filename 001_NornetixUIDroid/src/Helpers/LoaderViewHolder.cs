using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Helpers
{
	/// <summary>
	/// The loading row at the end of an endless list: a progress indicator while more items load,
	/// the error when loading failed, empty otherwise. An inline row takes only the height it needs.
	/// </summary>
	public class LoaderViewHolder : RecyclerView.ViewHolder
	{
		private LoaderViewHolder(View itemView) : base(itemView)
		{
		}

		public static LoaderViewHolder Create(ViewGroup parent, bool inline)
		{
			var row = new FrameLayout(parent.Context)
			{
				LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
					inline ? ViewGroup.LayoutParams.WrapContent : 56.Dp().Px)
			};
			return new LoaderViewHolder(row);
		}

		public void ShowLoadingStateOf(IInfiniteCollectionEx collection)
		{
			ItemView.ShowStateOf(collection.LoadMore);
		}
	}
}
