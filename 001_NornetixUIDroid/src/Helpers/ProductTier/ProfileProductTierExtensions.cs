/*
 * Maps a product tier's Icon name to a drawable resource, using 0 to mean no icon. GetIcon turns 0
 * into null and otherwise loads the drawable.
 */
using Android.Content;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using Nornetix.Core.Presentation.Account;

namespace Nornetix.UI.Droid.Helpers.ProductTier
{
    public static class ProfileProductTierExtensions
    {
        public static Drawable GetIcon(this ProfileProductTier model, Context context)
        {
            var resourceId = model.GetIconResource();
            if (resourceId == 0)
            {
                return null;
            }

            return ContextCompat.GetDrawable(context, resourceId);
        }

        public static int GetIconResource(this ProfileProductTier model)
        {
            // The comparison is ordinal and case-sensitive, and this is the only name that maps to
            // an icon.
            if (model.Icon == "Vc_wings_logo")
            {
                return Resource.Drawable.vc_wings_logo;
            }

            return 0;
        }
    }
}
