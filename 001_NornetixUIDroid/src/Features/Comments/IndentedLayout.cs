/*
 * A ConstraintLayout that adds an IndentView child on its left edge, spanning its full height.
 * Both constructors call Initialize, which copies indent width, offset and line color from the
 * layout's styled attributes onto that child. Other children can be constrained against
 * IndentViewId.
 */
using Nornetix.UI.Droid;

namespace Nornetix.UI.Droid.Features.Comments
{
	public class IndentedLayout: AndroidX.ConstraintLayout.Widget.ConstraintLayout
	{
		IndentView indentView;

		public IndentedLayout(Android.Content.Context context) :
			base(context)
		{
			Initialize(context, null);
		}

		public IndentedLayout(Android.Content.Context context, Android.Util.IAttributeSet attrs) :
			base(context, attrs)
		{
			Initialize(context, attrs);
		}

		void Initialize(Android.Content.Context context, Android.Util.IAttributeSet attrs)
		{
			indentView = new IndentView(context) { Id = IndentViewId };
			// Constraint target 0 is the parent, so top and bottom pinned with MatchConstraint
			// height make the indent fill the layout vertically.
			AddView(indentView, new AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams(AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams.WrapContent, AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams.MatchConstraint) { LeftToLeft = 0, TopToTop = 0, BottomToBottom = 0 });

			// With the one-argument constructor attrs is null, so the defaults below apply: 0
			// pixels and black.
			var styledAttributes = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.IndentedView, 0, 0);

			indentView.IndentWidth = styledAttributes.GetDimensionPixelSize(Resource.Styleable.IndentedView_indentWidth, 0);
			indentView.IndentOffset = styledAttributes.GetDimensionPixelSize(Resource.Styleable.IndentedView_indentOffset, 0);
			indentView.LineColor = styledAttributes.GetColor(Resource.Styleable.IndentedView_indentLineColor, Android.Graphics.Color.Black);

			// The TypedArray is recycled only after all three values are read.
			styledAttributes.Recycle();
		}

		public static int IndentViewId => Resource.Id.indentView;

		public IndentView IndentView => indentView;
	}
}
