/*
 * Shows a user's profile as one RecyclerView list. The fragment sets up the recycler and binds to
 * view-model state, and a nested TreeAdapter turns the profile into a tree of header, section,
 * content and footer nodes. The adapter is created in OnCreate but is filled only when the
 * IsLoaded binding calls NotifyMapChanged, which rebuilds the whole tree. View holders are created
 * and bound by switching on ProfileSectionItemType values. Taps on sections, publications and the
 * footer reach the adapter through decorations added in its constructor. The footer opens a
 * comments fragment in the modal container, and OnClose removes that fragment again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.ProfileInfo;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Fragments.UserPublicComments;
using Nornetix.UI.Droid.Fragments.UserPublicComments.Interfaces;
using Nornetix.UI.Droid.Helpers;
using GalaSoft.MvvmLight.Helpers;
using Com.Elretia.Itemanimators;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Comments;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    /// <summary>
    /// The fragment is also the host the comments fragment talks to through
    /// IUserPublicCommentsHost, both to get its comment collection and to close itself.
    /// </summary>
    public class UserProfileInfoFragment : BaseViewModelFragment2<ProfileInfoViewModel>, INavigationItemHost, IUserPublicCommentsHost
    {
        /// <summary>
        /// Set in OnCreateView; OnDestroyView detaches the adapter from it, so it refers to the
        /// current view only.
        /// </summary>
        RecyclerView _recycler;
        /// <summary>
        /// Created once in OnCreate rather than per view, so the same adapter and its tree outlive
        /// a destroyed and recreated fragment view.
        /// </summary>
        UserProfileInfoAdapter _adapter;

        /// <summary>
        /// Override hook for a different adapter; the default passes the view model and the
        /// activity's fragment manager, which ShowModal later uses for the modal container.
        /// </summary>
        protected virtual UserProfileInfoAdapter CreateAdapter(UserProfileInfoAdapter.Options options)
        {
            return new UserProfileInfoAdapter(this.ViewModel, options, this.Activity.SupportFragmentManager);
        }

        /// <summary>
        /// The title is copied into this item once in OnCreate; nothing here updates it if the view
        /// model's Title changes later.
        /// </summary>
        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.NavigationItem.Title = this.ViewModel.Title;
            // Built before any view exists so OnCreateView can attach it; it stays empty until
            // NotifyMapChanged runs with the model loaded.
            this._adapter = this.CreateAdapter(null);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View result = inflater.Inflate(Resource.Layout.profile_info_layout, null);

            // The user view inside the layout is forced visible here, whatever its visibility in
            // the layout file.
            RelativeLayout drawerUserView = result.FindViewById<RelativeLayout>(Resource.Id.drawerUserView);
            drawerUserView.Visibility = ViewStates.Visible;

            this._recycler = result.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            // Tells the RecyclerView that adapter changes do not change its own size, so item
            // updates do not make it re-measure itself.
            this._recycler.HasFixedSize = true;
            this._recycler.SetLayoutManager(new LinearLayoutManager(this.Activity));

            // A vertical divider between rows, using the app's own divider drawable in place of
            // the default one.
            var decor = new DividerItemDecoration(this.Context, DividerItemDecoration.Vertical);
            decor.Drawable = this.Resources.GetDrawable(Resource.Drawable.divider);

            this._recycler.AddItemDecoration(decor);
            this._recycler.SetItemAnimator(new SlideDownAlphaAnimator());
            this._recycler.SetChildDrawingOrderCallback(new ReverseOrderChildDrawingCallback());
            // The adapter is attached last, after the layout manager, decoration and animator are
            // in place.
            this._recycler.SetAdapter(this._adapter);

            return result;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The bindings must be set up after the view exists, because both actions touch it:
            // the load state drives the shown loading state, and changes to IsLoaded rebuild the
            // list.
            this.Bindings.Add(new Binding[]
            {
                this.SetBinding(() => this.ViewModel.Load.State)
                    .WhenSourceChanges(() => View.ShowStateOf(this.ViewModel.Load)),

                this.SetBinding(() => this.ViewModel.IsLoaded)
                    .WhenSourceChanges(() => this._adapter.NotifyMapChanged()),
            });
        }

        public override void OnDestroyView()
        {
            // DispatchDestroy is called on the recycler first. Setting a null adapter then makes
            // RecyclerView call OnDetachedFromRecyclerView, which removes the LayoutChange
            // handler, so the surviving adapter no longer refers to this view.
            this._recycler.DispatchDestroy();
            this._recycler.SetAdapter(null);

            base.OnDestroyView();
        }

        /// <summary>
        /// The comments fragment is handed the view model's own CommentsCollection, so both share
        /// one collection rather than copies.
        /// </summary>
        UserPublicCommentsViewModel IUserPublicCommentsHost.GetCommentsCollectionFor(UserPublicCommentsFragmentBase fragment)
        {
            return this.ViewModel.CommentsCollection;
        }

        /// <summary>
        /// Removes the comments fragment through the activity's SupportFragmentManager. This is the
        /// same manager the adapter's ShowModal used to add it, with the same enter and exit
        /// animations.
        /// </summary>
        public void OnClose(UserPublicCommentsFragmentBase fragment)
        {
            this.Activity.SupportFragmentManager
                .BeginTransaction()
                .SetCustomAnimations(Resource.Animation.select_group_enter, Resource.Animation.select_group_exit)
                .Remove(fragment)
                .Commit();
        }

        /// <summary>
        /// Adapter that builds the profile tree from the view model and maps each node type to a
        /// holder class for creation and binding. The constructor registers interaction decorations
        /// for sections, publications and the footer.
        /// </summary>
        public class UserProfileInfoAdapter : TreeAdapter
        {
            readonly ProfileInfoViewModel _model;
            readonly Options _options;
            readonly FragmentManager _fragmentManager;

            public UserProfileInfoAdapter(ProfileInfoViewModel model, Options options, FragmentManager fragmentManager)
            {
                this._model = model;
                this._options = options;
                this._fragmentManager = fragmentManager;

                // Copies the node's new Expanded flag back into its ProfileSection. AppendMapTo
                // reads section.Expanded, so a rebuilt tree keeps sections opened or closed as the
                // user left them.
                this.AddDecoration(ProfileSectionViewHolder.CreateExpandCollapseInteraction(node =>
                    node.GetData<Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfileSection>().Expanded = node.Expanded));

                // Publication and footer taps are routed through Weak.Action1, built from this
                // adapter and a selector of its handler method, rather than through lambdas over
                // this.
                this.AddDecoration(ProfilePublicationViewHolder.CreateClickInteraction(Weak.Action1<UserProfileInfoAdapter, Node>(this, (me) => me.Publication_Clicked)));

                this.AddDecoration(ProfileFooterViewHolder.CreateClickInteraction(Weak.Action1<UserProfileInfoAdapter, Node>(this, (me) => me.GoToComments_Clicked)));
            }

            /// <summary>
            /// The footer node's Data is the model's LinkToUser, set in AppendMapTo, so its Id
            /// decides whose comments the popup shows.
            /// </summary>
            void GoToComments_Clicked(Node node)
            {
                ObjectLink profileInfoUserId = node.GetData<ObjectLink>();
                var fragment = this.PrepareCommentsPopup(profileInfoUserId.Id);
                this.ShowModal(fragment);
            }

            /// <summary>
            /// Replace swaps out whatever fragment is in fragmentContainerModal, so only one modal
            /// is shown at a time. That container has to exist in the activity's current layout.
            /// </summary>
            public void ShowModal(AndroidX.Fragment.App.Fragment fragment, bool animated = true)
            {
                var transaction = _fragmentManager.BeginTransaction();

                if (animated)
                {
                    transaction.SetCustomAnimations(Resource.Animation.select_group_enter, Resource.Animation.select_group_exit);
                }

                transaction.Replace(Resource.Id.fragmentContainerModal, fragment).Commit();
            }

            /// <summary>
            /// A new fragment is made on every tap; only UserId is set, and its comment data comes
            /// through the host interface.
            /// </summary>
            UserPublicCommentsFragment PrepareCommentsPopup(string userId)
            {
                return new UserPublicCommentsFragment()
                {
                    UserId = userId
                };
            }

            /// <summary>
            /// The navigation service is resolved from ObjectFactory at tap time, and the tapped
            /// node's publication is passed straight to ShowArticle.
            /// </summary>
            void Publication_Clicked(Node node)
            {
                Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfilePublicationItem item = node.GetData<Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfilePublicationItem>();

                ObjectFactory.Instance.Get<INavigationService>().ShowArticle(item.Publication);
            }

            /// <summary>
            /// Does nothing while the model is not loaded, so any earlier tree stays. Once loaded,
            /// each call builds a complete new tree from the current model and hands it to SetTree.
            /// </summary>
            public void NotifyMapChanged()
            {
                if (this._model.IsLoaded) this.SetTree(this.BuildTree());
            }

            /// <summary>
            /// Virtual so a subclass can build the tree differently; the default fills a new root
            /// through AppendMapTo.
            /// </summary>
            protected virtual Tree BuildTree()
            {
                var tree = new Tree();
                this.AppendMapTo(tree);

                return tree;
            }

            /// <summary>
            /// Adds one header node, then one node per profile section with that section's items as
            /// children, then one footer node. For example, two sections with 3 and 1 items give
            /// the root 4 children, header, section, section and footer, plus 4 content nodes under
            /// the sections.
            /// </summary>
            protected void AppendMapTo(Node tree)
            {
                var profile = this._model.Profile;

                // The header node holds the model's Profile; the header binding reads it back as
                // UserInfo.
                Node profileNode = new Node()
                {
                    Expanded = true,
                    Data = profile,
                    NodeType = -1
                };

                tree.Children.Add(profileNode);

                foreach (Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface.IProfileSection section in this._model.ProfileModel.Items)
                {
                    // The section's own Expanded flag is used here, so the collapse state survives
                    // rebuilds because the expand decoration writes it back.
                    Node itemNode = new Node()
                    {
                        Expanded = section.Expanded,
                        Data = section,
                        NodeType = 0
                    };

                    foreach (Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface.IProfileItem content in section.Items)
                    {
                        // Each content node takes its NodeType from the item's SectionType, and no
                        // Expanded flag is set on it.
                        Node contentNode = new Node
                        {
                            Data = content,
                            NodeType = (int)content.SectionType
                        };

                        itemNode.Children.Add(contentNode);
                    }

                    tree.Children.Add(itemNode);
                }

                // The footer carries LinkToUser as its data, which GoToComments_Clicked reads on
                // tap.
                Node footerNode = new Node()
                {
                    Expanded = true,
                    Data = this._model.LinkToUser,
                    NodeType = -2
                };

                tree.Children.Add(footerNode);
            }

            /// <summary>
            /// Sets pool limits once on attach and again after every layout change, since the
            /// list's height is not final until it has been laid out.
            /// </summary>
            public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
            {
                base.OnAttachedToRecyclerView(recyclerView);

                UpdateRecycledViewLimit(recyclerView);
                recyclerView.LayoutChange += this.OnRecylerViewLayoutChange;
            }

            public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
            {
                recyclerView.LayoutChange -= this.OnRecylerViewLayoutChange;
            }

            /// <summary>
            /// The sender is the RecyclerView the handler was added to in OnAttachedToRecyclerView.
            /// </summary>
            void OnRecylerViewLayoutChange(object sender, View.LayoutChangeEventArgs e)
            {
                UpdateRecycledViewLimit((RecyclerView)sender);
            }

            /// <summary>
            /// Counts how many 50dp slots fit in the list's height: pixels are divided by density
            /// to get dp, divided by 50, then rounded up. For example, 1920 px at density 3 gives
            /// 640 dp, 12.8, rounded to 13. View type 1 then gets min(13, 10) = 10 and view type 2
            /// gets max(13, 10) = 13. At 600 px and density 2 the count is 6, giving 6 and 10.
            /// </summary>
            static void UpdateRecycledViewLimit(RecyclerView recyclerView)
            {
                int measuredCardHeight = (int)Math.Ceiling(recyclerView.Height / recyclerView.Context.Resources.DisplayMetrics.Density / 50);

                // Counts of 5 or less change nothing. This includes a zero height before the first
                // layout, so the pool keeps RecyclerView's default of 5 per type, or limits set by
                // an earlier larger layout.
                if (measuredCardHeight > 5)
                {
                    RecyclerView.RecycledViewPool recycledPool = recyclerView.GetRecycledViewPool();

                    int poolSize = measuredCardHeight;
                    recycledPool.SetMaxRecycledViews(1, Math.Min(poolSize, 10));
                    recycledPool.SetMaxRecycledViews(2, Math.Max(poolSize, 10));
                }
            }

            /// <summary>
            /// Each ProfileSectionItemType value maps to exactly one holder class. A new section
            /// type needs a case here and a matching case in OnBindNodeViewHolder. Any view type
            /// not listed here throws ArgumentException.
            /// </summary>
            public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
            {
                switch (viewType)
                {
                    case ProfileSectionItemType.HeaderProfile:
                        {
                            return CreateProfileHeaderViewHolder(parent);
                        }

                    case ProfileSectionItemType.Section:
                        {
                            return this.CreateProfileSectionViewHolder(parent);
                        }

                    case ProfileSectionItemType.FooterProfile:
                        {
                            return this.CreateProfileFooterViewHolder(parent);
                        }

                    case ProfileSectionItemType.Bio:
                        {
                            return this.CreateProfileBioViewHolder(parent);
                        }

                    case ProfileSectionItemType.ProfessionalInterests:
                        {
                            return this.CreateProfileProInterestsViewHolder(parent);
                        }

                    case ProfileSectionItemType.Publications:
                        {
                            return this.CreateProfilePublicationViewHolder(parent);
                        }

                    case ProfileSectionItemType.Education:
                        {
                            return this.CreateProfileEducationViewHolder(parent);
                        }

                    case ProfileSectionItemType.Affilations:
                        {
                            return this.CreateProfileAffilationsViewHolder(parent);
                        }

                    case ProfileSectionItemType.Contact_Practice:
                        {
                            return this.CreateProfilePracticeContactViewHolder(parent);
                        }

                    case ProfileSectionItemType.Contact_Personal:
                        {
                            return this.CreateProfilePersonalContactViewHolder(parent);
                        }
                        
                    default:
                        throw new ArgumentException(string.Format("ViewType='{0}' is not supported", viewType), nameof(viewType));
                }
            }

            private RecyclerView.ViewHolder CreateProfileFooterViewHolder(ViewGroup parent)
            {
                return ProfileFooterViewHolder.Create(parent);
            }

            private RecyclerView.ViewHolder CreateProfilePersonalContactViewHolder(ViewGroup parent)
            {
                return ProfilePersonalContactViewHolder.Create(parent);
            }

            private RecyclerView.ViewHolder CreateProfilePracticeContactViewHolder(ViewGroup parent)
            {
                return ProfilePracticeContactViewHolder.Create(parent);
            }

            private RecyclerView.ViewHolder CreateProfileHeaderViewHolder(ViewGroup parent)
            {
                return ProfileHeaderViewHolder.Create(parent);
            }

            private RecyclerView.ViewHolder CreateProfilePublicationViewHolder(ViewGroup parent)
            {
                return ProfilePublicationViewHolder.Create(parent);
            }

            private RecyclerView.ViewHolder CreateProfileEducationViewHolder(ViewGroup parent)
            {
                return ProfileEducationViewHolder.Create(parent);
            }

            private RecyclerView.ViewHolder CreateProfileAffilationsViewHolder(ViewGroup parent)
            {
                return ProfileAffiliationViewHolder.Create(parent);
            }

            private RecyclerView.ViewHolder CreateProfileProInterestsViewHolder(ViewGroup parent)
            {
                return ProfileProInterestsViewHolder.Create(parent);
            }

            /// <summary>
            /// Goes through OnCreateBioViewHolder instead of calling ProfileBioViewHolder.Create
            /// directly.
            /// </summary>
            private RecyclerView.ViewHolder CreateProfileBioViewHolder(ViewGroup parent)
            {
                return this.OnCreateBioViewHolder(parent);
            }

            RecyclerView.ViewHolder OnCreateBioViewHolder(ViewGroup parent)
            {
                return ProfileBioViewHolder.Create(parent);
            }

            /// <summary>
            /// Casts the holder by its view type, so the class created for a type in
            /// OnCreateNodeViewHolder must match the cast here, or an InvalidCastException follows.
            /// Unlike creation, a view type not listed here is skipped silently and nothing is
            /// bound.
            /// </summary>
            public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
            {
                switch (holder.ItemViewType)
                {
                    case ProfileSectionItemType.HeaderProfile:
                        {
                            var headerHolder = (ProfileHeaderViewHolder)holder;
                            OnBindProfileHeaderViewHolder(node, headerHolder);
                            break;
                        }

                    case ProfileSectionItemType.Section:
                        {
                            var headerHolder = (ProfileSectionViewHolder)holder;
                            OnBindProfileSectionViewHolder(node, headerHolder);
                            break;
                        }

                    case ProfileSectionItemType.FooterProfile:
                        {
                            var footerHolder = (ProfileFooterViewHolder)holder;
                            OnBindProfileFooterViewHolder(node, footerHolder);
                            break;
                        }

                    case ProfileSectionItemType.Bio:
                        {
                            var bioHolder = (ProfileBioViewHolder)holder;
                            OnBindProfileBioViewHolder(node, bioHolder);
                            break;
                        }

                    case ProfileSectionItemType.ProfessionalInterests:
                        {
                            var professionalInterestsHolder = (ProfileProInterestsViewHolder)holder;
                            OnBindProfileProInterestsViewHolder(node, professionalInterestsHolder);
                            break;
                        }

                    case ProfileSectionItemType.Affilations:
                        {
                            var affilationHolder = (ProfileAffiliationViewHolder)holder;
                            OnBindProfileAffilationsViewHolder(node, affilationHolder);
                            break;
                        }

                    case ProfileSectionItemType.Education:
                        {
                            var educationHolder = (ProfileEducationViewHolder)holder;
                            OnBindProfileEducationViewHolder(node, educationHolder);
                            break;
                        }

                    case ProfileSectionItemType.Publications:
                        {
                            var publicationHolder = (ProfilePublicationViewHolder)holder;
                            OnBindProfilePublicationViewHolder(node, publicationHolder);
                            break;
                        }

                    case ProfileSectionItemType.Contact_Practice:
                        {
                            var practiceContactHolder = (ProfilePracticeContactViewHolder)holder;
                            OnBindProfilePracticeContactViewHolder(node, practiceContactHolder);
                            break;
                        }

                    case ProfileSectionItemType.Contact_Personal:
                        {
                            var personalContactHolder = (ProfilePersonalContactViewHolder)holder;
                            OnBindProfilePersonalContactViewHolder(node, personalContactHolder);
                            break;
                        }
                        
                }
            }

            /// <summary>
            /// The footer has no per-node content to show; its click decoration reads the node only
            /// when tapped.
            /// </summary>
            void OnBindProfileFooterViewHolder(Node node, ProfileFooterViewHolder footerHolder)
            {
            }

            void OnBindProfilePersonalContactViewHolder(Node node, ProfilePersonalContactViewHolder personalContactHolder)
            {
                // The three fields are assigned as they are, so a null or empty field leaves its
                // text view blank.
                Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.PersonalContactItem item = node.GetData<Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.PersonalContactItem>();

                personalContactHolder.WebsiteValue.Text = item.Website;
                personalContactHolder.PersonalEmailValue.Text = item.PersonalEmail;
                personalContactHolder.PhoneValue.Text = item.CellPhone;
            }

            void OnBindProfilePracticeContactViewHolder(Node node, ProfilePracticeContactViewHolder practiceContactHolder)
            {
                Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.PracticeContactItem item = node.GetData<Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.PracticeContactItem>();
                
                practiceContactHolder.AddressValue.Text = item.Address;
                practiceContactHolder.OfficePhoneValue.Text = item.OfficePhone;
                practiceContactHolder.PracticeEmailValue.Text = item.PracticeEmail;
            }

            void OnBindProfileHeaderViewHolder(Node node, ProfileHeaderViewHolder headerHolder)
            {
                // The picture comes from the node's stored profile, while the text below is read
                // from _model.Profile at bind time. The two agree while Profile is the same object
                // the last rebuild used.
                var userInfo = node.GetData<UserInfo>();

                // Without a picture URL the image a recycled holder last showed is cleared.
                if (!String.IsNullOrEmpty(userInfo.ProfilePicture))
                {
                    ImageViewExtensions.GetImageBitmapFromUrl(headerHolder.ProfilePicture, userInfo.ProfilePicture);
                }
                else
                {
                    headerHolder.ProfilePicture.SetImageDrawable(null);
                }
                
                // Null parts are concatenated as empty strings: names First and Last with title
                // Title give "First Last, Title", and with no title the result is "First Last, ".
                headerHolder.ProfileName.Text = _model.Profile.FirstName + " "+_model.Profile.LastName +", "+ _model.Profile.Title;
                headerHolder.ProfileSpecialty.Text = _model.Profile.Specialty;
                headerHolder.ProfilePosition.Text = _model.Profile.Position;
                headerHolder.ProfileLocation.Text = _model.Profile.City;
            }

            void OnBindProfilePublicationViewHolder(Node node, ProfilePublicationViewHolder publicationHolder)
            {
                Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfilePublicationItem item = node.GetData<Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfilePublicationItem>();

                // UpdateData is skipped when Publication is null, and the holder is left as it
                // was.
                if (item.Publication != null)
                {
                    publicationHolder.UpdateData(item.Publication);
                }
            }

            void OnBindProfileEducationViewHolder(Node node, ProfileEducationViewHolder educationHolder)
            {
               Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfileEducationItem item = node.GetData<Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfileEducationItem>();
               educationHolder.EducationTitle.Text = item.EducationInfo.School;

                var educationType = string.Empty;
                // Maps the education type enum to a display label. Any value not listed leaves the
                // label as the empty string set above.
                switch (item.EducationInfo.EducationType)
                {
                    case EducationType.Fellowship:
                        {
                            educationType = "Fellowship";
                            break;
                        }
                    case EducationType.MedicalProffessionalSchool:
                        {
                            educationType = "Medical/Professional School";
                            break;
                        }

                    case EducationType.Internship:
                        {
                            educationType = "Intership";
                            break;
                        }

                    case EducationType.Residency:
                        {
                            educationType = "Residency";
                            break;
                        }
                    case EducationType.Undergraduate:
                        {
                            educationType = "Undergraduate";
                            break;
                        }
                }

                educationHolder.EducationType.Text = educationType;
                educationHolder.EducationSpecialty.Text = item.EducationInfo.Specialty;

                // A missing logo clears the previous image from a recycled holder.
                if (!string.IsNullOrEmpty(item.EducationInfo.LogoUrl))
                {
                    ImageViewExtensions.GetImageBitmapFromUrl(educationHolder.EducationLogo, item.EducationInfo.LogoUrl);
                }
                else
                {
                    educationHolder.EducationLogo.SetImageDrawable(null);
                }
            }

            void OnBindProfileAffilationsViewHolder(Node node, ProfileAffiliationViewHolder affilationHolder)
            {
                Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfileAffilationItem item = node.GetData<Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfileAffilationItem>();
                affilationHolder.AffiliationTitle.Text = item.Affiliation.HospitalName;
                // Joined with ", " and without null checks: City X, State Y and Country Z give "X,
                // Y, Z", and with no state the result is "X, , Z".
                affilationHolder.AffiliationLocation.Text = item.Affiliation.City+", "+item.Affiliation.State+", "+item.Affiliation.Country;
                affilationHolder.AffiliationPhone.Text = item.Affiliation.PhoneNumber;

                // As with the other images, an empty photo URL clears the logo so a recycled
                // holder does not keep another hospital's picture.
                if (!string.IsNullOrEmpty(item.Affiliation.HospitalPhoto))
                {
                    ImageViewExtensions.GetImageBitmapFromUrl(affilationHolder.AffiliationLogo, item.Affiliation.HospitalPhoto);
                }
                else
                {
                    affilationHolder.AffiliationLogo.SetImageDrawable(null);
                }
            }

            void OnBindProfileProInterestsViewHolder(Node node, ProfileProInterestsViewHolder proInterestsHolder)
            {
                Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfileProfessionalInterestItem item = node.GetData<Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfileProfessionalInterestItem>();
                // The titles are fixed English strings written on every bind, not taken from the
                // item.
                proInterestsHolder.ResearchTitle.Text = "Research Interest";
                proInterestsHolder.VolunteerTitle.Text = "Volunteer Interest";
                proInterestsHolder.ResearchValue.Text = item.Research;
                proInterestsHolder.VolunteerValue.Text = item.Volunteer;
            }

            private ProfileSectionViewHolder CreateProfileSectionViewHolder(ViewGroup parent)
            {
                return this.OnCreateProfileSectionViewHolder(parent);
            }

            /// <summary>
            /// Override hook for a custom section holder. Whatever it returns must still be a
            /// ProfileSectionViewHolder, because binding casts to that type.
            /// </summary>
            protected virtual ProfileSectionViewHolder OnCreateProfileSectionViewHolder(ViewGroup parent)
            {
                return ProfileSectionViewHolder.Create(parent);
            }

            void OnBindProfileSectionViewHolder(Node node, ProfileSectionViewHolder holder)
            {
                Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfileSection item = node.GetData<Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfileSection>();

                holder.Title.Text = item.Name;
                // The section's stored Expanded flag is applied on every bind, so a recycled
                // holder shows this section's state and not that of the section it showed before.
                holder.SetExpanded(item.Expanded, false);

                holder.Bind(item);
            }

            void OnBindProfileBioViewHolder(Node node, ProfileBioViewHolder bioHolder)
            {
                Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfileBioItem item = node.GetData<Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl.ProfileBioItem>();

                bioHolder.Description.Text = item.Bio;
            }

            /// <summary>
            /// Carries a SectionIcon value; the fragment's default CreateAdapter passes null for
            /// the whole Options object.
            /// </summary>
            public class Options
            {
                public int SectionIcon { get; set; }
            }
        }
    }
}
