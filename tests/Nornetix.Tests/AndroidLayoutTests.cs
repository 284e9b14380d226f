/*
 * Checks that MapSectionViewHolder.Create inflates its row against a parent without attaching it
 * to that parent, and that it finds its title and icon by id.
 */
using Android.Widget;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Maps;
using Xunit;

namespace Nornetix.Tests;

public class AndroidLayoutTests
{
    [Fact]
    public void MapSectionViewHolder_InflatesItsLayoutAndFindsTitleAndIconById()
    {
        var parent = new FrameLayout(Android.App.Application.Context);

        var holder = MapSectionViewHolder.Create(parent);

        Assert.IsType<TextView>(holder.Title);
        Assert.IsType<ImageView>(holder.Icon);
        Assert.Same(holder.Title, holder.ItemView.FindViewById(Resource.Id.title));
        Assert.Same(holder.ItemView, holder.Icon.Parent);
        // The row is left detached: it has no parent, and the parent gains no child.
        Assert.Null(holder.ItemView.Parent);
        Assert.Equal(0, parent.ChildCount);
    }
}
