/*
 * Draws vertical guide lines for a comment's nesting depth and reports taps near them. Styled
 * attributes set the line spacing, first-line offset and colour, and SetLevel sets the line count,
 * which drives both the measured width and the drawing. A GestureDetector forwards single taps to
 * OnTap, which finds the nearest line and raises OnLineClick with its one-based level.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using _Microsoft.Android.Resource.Designer;
using Nornetix.UI.Droid.Framework;

namespace Nornetix.UI.Droid.Features.Comments
{
	public class IndentView : View
	{
		private Paint paint;
		private GestureDetector detector;
		private int level;
		private int indentWidth;
		private int indentOffset;

		public IndentView(Context context) : base(context)
		{
			Initialize(context, null);
		}

		public IndentView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(context, attrs);
		}

		public event EventHandler<LineClickArgs> OnLineClick;

		private void Initialize(Context context, IAttributeSet attrs)
		{
			// Styleable index 1 gives the spacing, 0 the offset and 2 the colour (black by
			// default); the array is recycled once read.
			TypedArray a = context.Theme.ObtainStyledAttributes(attrs, ResourceConstant.Styleable.IndentView, 0, 0);
			indentWidth = a.GetDimensionPixelSize(1, 0);
			indentOffset = a.GetDimensionPixelSize(0, 0);
			paint = new Paint();
			paint.StrokeWidth = (float) context.GetPx(1f);
			paint.SetStyle(Paint.Style.Stroke);
			paint.Color = a.GetColor(2, (int) Color.Black);
			a.Recycle();
			detector = new GestureDetector(context, new GestureListener(this));
		}

		public Color LineColor
		{
			get { return paint.Color; }
			set
			{
				paint.Color = value;
				Invalidate();
			}
		}

		public int IndentWidth
		{
			get { return indentWidth; }
			set
			{
				if (indentWidth != value)
				{
					indentWidth = value;
					// Spacing changes the measured width, so layout is redone; the offset only
					// moves lines, so a redraw is enough.
					RequestLayout();
				}
			}
		}

		public int IndentOffset
		{
			get { return indentOffset; }
			set
			{
				if (indentOffset != value)
				{
					indentOffset = value;
					Invalidate();
				}
			}
		}

		public void SetLevel(int level)
		{
			if (this.level != level)
			{
				this.level = level;
				RequestLayout();
			}
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (detector.OnTouchEvent(e)) return true;
			return base.OnTouchEvent(e);
		}

		public override void Draw(Canvas canvas)
		{
			base.Draw(canvas);
			if (level == 0) return;
			for (int i = 0; i < level; i++)
			{
				int x = indentWidth * i + indentOffset;
				canvas.DrawLine(x, 0, x, Height, paint);
			}
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			// Asks for one spacing per level, so level 3 with spacing 40 wants 120 px; height has
			// no preference and comes from the parent.
			int desiredWidth = ResolveSize(indentWidth * level, widthMeasureSpec);
			int desiredHeight = ResolveSize(0, heightMeasureSpec);
			SetMeasuredDimension(desiredWidth, desiredHeight);
		}

		private class GestureListener : GestureDetector.SimpleOnGestureListener
		{
			private IndentView view;

			public GestureListener(IndentView view)
			{
				this.view = view;
			}

			public override bool OnDown(MotionEvent e)
			{
				// Claiming the down event lets the detector go on to recognise the single tap.
				return true;
			}

			public override bool OnSingleTapUp(MotionEvent e)
			{
				return view.OnTap(e);
			}
		}

		private bool OnTap(MotionEvent e)
		{
			float x = e.GetX();
			int closest = -1;
			int indentWidth = this.indentWidth;
			float closestDist = float.MaxValue;
			for (int i = 0; i < level; i++)
			{
				int candidate = indentWidth * i + indentOffset;
				float dist = Math.Abs(x - candidate);
				// Line positions grow with i, so distances fall until the nearest line and then
				// rise, and the loop stops there. With spacing 40, offset 10 and level 3, lines
				// sit at 10, 50 and 90; a tap at 55 picks index 1 at distance 5, within 40/4 = 10,
				// and reports level 2.
				if (!(dist < closestDist)) break;
				closest = i;
				closestDist = dist;
			}

			if (closest >= 0 && closestDist <= indentWidth / 4f)
			{
				OnLineClick?.Invoke(this, new LineClickArgs {Level = closest + 1});
				return true;
			}

			return false;
		}

		public class LineClickArgs : EventArgs
		{
			public int Level { get; set; }
		}
	}
}
