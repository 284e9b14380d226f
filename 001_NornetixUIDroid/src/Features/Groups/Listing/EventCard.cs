/*
 * A card view that inflates its own layout and exposes its text fields and button strip for
 * callers to fill. It also paints a colored frame around its details area. Both constructors run
 * the same setup. The frame color is set through ChromeColor and used by OnDraw; a ViewGroup draws
 * its children after OnDraw, so the frame sits beneath them.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.UI.Droid.Framework;

namespace Nornetix.UI.Droid.Features.Groups.Listing
{
    public class EventCard : ConstraintLayout
    {
        private View? details;
        private Paint? chromePaint;

        public EventCard(Context context)
            : base(context)
        {
            Initialize(context);
        }

        public EventCard(Context context, IAttributeSet? attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // Inflating into this view makes the layout's views children of the card, which is why
            // the lookups below on this view find them.
            Inflate(context, Resource.Layout.event_card, this);

            State = FindViewById<TextView>(Resource.Id.state)!;
            Title = FindViewById<TextView>(Resource.Id.title)!;
            Date = FindViewById<TextView>(Resource.Id.date)!;
            City = FindViewById<TextView>(Resource.Id.city)!;
            Buttons = FindViewById<EventButtons>(Resource.Id.event_buttons)!;
            details = FindViewById(Resource.Id.details)!;

            chromePaint = new Paint(PaintFlags.AntiAlias);
            chromePaint.SetStyle(Paint.Style.Fill);

            // A ViewGroup skips OnDraw by default; without this call the frame would never be
            // painted.
            SetWillNotDraw(false);
        }

        public TextView State { get; private set; } = default!;
        public TextView Title { get; private set; } = default!;
        public TextView Date { get; private set; } = default!;
        public TextView City { get; private set; } = default!;
        public EventButtons Buttons { get; private set; } = default!;

        /// <summary>
        /// Reads and writes go straight to the paint and nothing here invalidates the view, so a
        /// new color shows on the next redraw.
        /// </summary>
        public Color ChromeColor
        {
            get => chromePaint!.Color;
            set => chromePaint!.Color = value;
        }


        /// <summary>
        /// Three filled strips trace the left, top and right edges of details: GetPx(4) wide on the
        /// left and GetPx(1) thick on the top and right, leaving the bottom open. The coordinates
        /// come from details' Left, Top, Right and Bottom, which are measured from its parent.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            canvas.DrawRect(
        details!.Left,
                details.Top,
                details.Left + Context.GetPx(4),
                details.Bottom,
                chromePaint!);

            canvas.DrawRect(
                details.Left,
                details.Top,
                details.Right,
                details.Top + Context.GetPx(1),
                chromePaint!);

            canvas.DrawRect(
                details.Right - Context.GetPx(1),
                details.Top,
                details.Right,
                details.Bottom,
                chromePaint!);
        }
    }
}
