/*
 * Extension methods that show article metadata in TextViews: evidence type appearance, level,
 * complexity and importance. Each hides the view when given null, and otherwise sets its text and
 * a background color converted from a hex string. The enum overload of ApplyImportance builds an
 * EvidenceType from the enum and passes it to the EvidenceType overload.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using AndroidX.DrawerLayout.Widget;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Presentation.Articles;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Articles
{
    public static class MiscExtensions
    {
        public static void ApplyAppearance(this Android.Widget.TextView textView,
            EvidenceTypeAppearance typeAppearance)
        {
            if (typeAppearance != null)
            {
                textView.Visibility = Android.Views.ViewStates.Visible;
                textView.Text = typeAppearance.Text;
                textView.SetBackgroundColor(typeAppearance.BackgroundColor.HexAsColor());
            }
            else
            {
                textView.Visibility = Android.Views.ViewStates.Gone;
            }
        }

        public static void ApplyLevel(this Android.Widget.TextView textView, Level level)
        {
            // Visibility is set on every call, so a recycled view that showed a level is hidden
            // when the next level is null.
            textView.Visibility = level == null ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;

            if (level != null)
            {
                textView.Text = level.ShortName;
                textView.SetBackgroundColor(LevelAppearance.GetBackgroundColor(level.Id).HexAsColor());
            }
        }

        public static void ApplyComplexity(this Android.Widget.TextView textView, Level level)
        {
            // Complexity is shown exactly like a level, with the same text and color.
            textView.ApplyLevel(level);
        }

        public static void ApplyImportance(this Android.Widget.TextView textView, EvidenceTypeEnum importance)
        {
            string fragmentLabel = string.Empty;
            string fragmentName = string.Empty;

            // Each listed value gets a letter and a name; any other value leaves both empty, but
            // Id still carries its numeric value for the color lookup.
            switch (importance)
            {
                case EvidenceTypeEnum.Core:
                    fragmentLabel = "C";
                    fragmentName = "Core";
                    break;

                case EvidenceTypeEnum.Tested:
                    fragmentLabel = "D";
                    fragmentName = "Tested";
                    break;

                case EvidenceTypeEnum.Essential:
                    fragmentLabel = "B";
                    fragmentName = "Essential";
                    break;

                case EvidenceTypeEnum.Critical:
                    fragmentLabel = "A";
                    fragmentName = "Critical";
                    break;

                case EvidenceTypeEnum.Community:
                    fragmentLabel = "E";
                    fragmentName = "Community";
                    break;
            }

            var type = new EvidenceType() { Id = (int)importance, Letter = fragmentLabel, Name = fragmentName };
            textView.ApplyImportance(type);
        }

        public static void ApplyImportance(this Android.Widget.TextView textView, EvidenceType type)
        {
            textView.Visibility = type == null ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;

            if (type != null)
            {
                textView.Text = type.Letter;

                var currentBackground = textView.Background;
                var color = ImportanceAppearance.GetBackgroundColor(type.Id).HexAsColor();

                // The existing background is recolored in place where possible, so a
                // GradientDrawable keeps its shape (such as rounded corners) and only its fill
                // changes. Mutate gives this view its own drawable state, so other views sharing
                // the drawable from resources keep their color.
                if (currentBackground is Android.Graphics.Drawables.ColorDrawable colorDrawable)
                {
                    colorDrawable.Mutate();
                    colorDrawable.Color = color;
                }
                else if (currentBackground is Android.Graphics.Drawables.GradientDrawable gradientDrawable)
                {
                    gradientDrawable.Mutate();
                    gradientDrawable.SetColor((int)color);
                }
                else
                {
                    // Any other background, or none, is replaced by a plain color.
                    textView.SetBackgroundColor(color);
                }
            }
        }
    }
}
