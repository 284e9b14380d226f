/*
 * A child row of the expandable list. Update shows the titles of the given references and
 * remembers the option. The add button opens a fullscreen Pubmed search dialog, and the articles
 * it inserts are sent with that option's id through the addReferences callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Presentation.Pubmed;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;

namespace Nornetix.UI.Droid.Adapters.Cases
{
    /// <summary>
    /// Opens under the ticked answer: lists the references given for it and lets the user add
    /// more from a Pubmed search; the chosen articles go to the adapter for the option.
    /// </summary>
    public class CaseEvidenceChildViewHolder : ExpandableChildViewHolder
    {
        private readonly Action<int, IEnumerable<SearchResultItem>, bool> addReferences;
        private readonly TextView referencesText;
        private readonly View addReference;
        private Option option;

        public CaseEvidenceChildViewHolder(View itemView, Action<int, IEnumerable<SearchResultItem>, bool> addReferences) : base(itemView)
        {
            this.addReferences = addReferences;
            referencesText = itemView.FindViewById<TextView>(Resource.Id.referencesText);
            addReference = itemView.FindViewById(Resource.Id.addReference);
            addReference.Click += AddReference_Click;
        }

        public void Update(Option option, IEnumerable<SearchResultItem> references)
        {
            // The option is kept so the dialog's result goes to the option bound last, even after
            // the holder has been recycled to another option.
            this.option = option;
            var titles = references.Select(r => r.Title).ToList();
            referencesText.Text = string.Join("\n", titles);
            // Titles go one per line; with none, the text view is gone and takes no space.
            referencesText.Visibility = titles.Any() ? ViewStates.Visible : ViewStates.Gone;
        }

        private void AddReference_Click(object sender, EventArgs e)
        {
            // A new dialog is made and subscribed on every click.
            var searchDialog = new PubmedSearchDialog(ItemView.Context, Resource.Style.FullscreenDialog);
            searchDialog.InsertingPubmedModel += SearchDialog_InsertingPubmedModel;
            searchDialog.Show();
        }

        private void SearchDialog_InsertingPubmedModel(object sender, ClipboardViewModel clipboard)
        {
            // Nothing is sent when the holder was never updated with an option.
            if (option == null)
            {
                return;
            }

            addReferences?.Invoke(option.Id, clipboard.ToList(), true);
        }
    }
}
