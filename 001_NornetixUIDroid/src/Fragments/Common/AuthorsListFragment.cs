/*
 * Builds a full-size vertical RecyclerView in code. Its adapter reads the view model's Users on
 * every count, bind and tap instead of keeping a copy. A null Users counts as an empty list, so no
 * rows are shown. Each holder gets its click handler once, when created, and finds its user from
 * the holder's position at the moment of the tap.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using UserBrief = Nornetix.Core.Data.UserBrief;

namespace Nornetix.UI.Droid.Fragments.Common
{
    /// <summary>
    /// The authors (or moderators) of an item, titled after it (AuthorsListItemViewHolder rows:
    /// photo and name); a tapped one opens the user's profile.
    /// </summary>
    [NavigatableFragment(typeof(AuthorsListViewModel))]
    public class AuthorsListFragment : BaseViewModelFragment2<AuthorsListViewModel>, INavigationItemHost
    {
        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var recyclerView = new RecyclerView(container.Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
            };
            recyclerView.SetLayoutManager(new LinearLayoutManager(container.Context));
            recyclerView.SetAdapter(new Adapter(ViewModel));
            return recyclerView.MakeRelative();
        }

        private class Adapter : RecyclerView.Adapter
        {
            private readonly AuthorsListViewModel viewModel;

            public Adapter(AuthorsListViewModel viewModel)
            {
                this.viewModel = viewModel;
            }

            /// <summary>
            /// A null Users becomes a new empty list on each read, so ItemCount is 0 and indexing
            /// never meets null.
            /// </summary>
            private IList<UserBrief> Users => viewModel.Users ?? new List<UserBrief>();

            public override int ItemCount => Users.Count;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var holder = AuthorsListItemViewHolder.Create(parent);
                // The handler is attached at creation, not in OnBindViewHolder, so a recycled
                // holder never collects extra handlers; the position is read at tap time, not
                // captured.
                holder.ItemView.Click += (_, _) =>
                {
                    // NoPosition means the holder is not bound to a row, e.g. during removal, so
                    // the tap is ignored.
                    if (holder.BindingAdapterPosition != RecyclerView.NoPosition)
                    {
                        viewModel.ShowUser.Execute(Users[holder.BindingAdapterPosition]);
                    }
                };
                return holder;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var row = (AuthorsListItemViewHolder)holder;
                var user = Users[position];
                // Trim drops the space left by an empty first or last name.
                row.Name.Text = $"{user.FirstName} {user.LastName}".Trim();
                // Glide is only called when a picture address is present.
                if (!string.IsNullOrEmpty(user.ProfilePicture))
                {
                    Glide.With(row.ProfilePhoto).Load(user.ProfilePicture).Into(row.ProfilePhoto);
                }
            }
        }
    }
}
