/*
 * A constraint layout that keeps no list of its own; assigning Items asks each composition, in
 * sequence order, to add itself into this layout.
 */
using System.Collections.Generic;
using Android.Content;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;

public class CompositeLayout : ConstraintLayout
{
    public CompositeLayout(Context context) : base(context)
    {
    }

    public CompositeLayout() : base(CurrentContext.Instance)
    {
    }

    public IEnumerable<IComposition> Items
    {
        set
        {
            // Each assignment adds on top of existing children; nothing is cleared first.
            foreach (var composition in value)
            {
                composition.AddInto(this);
            }
        }
    }
}
