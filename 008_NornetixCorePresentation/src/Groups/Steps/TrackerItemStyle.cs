/*
 * Builds the full set of colors for one tracker row from its highlighted, state, required and
 * disabled flags, returning a new TrackerItemStyle on each call.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Groups.Steps
{
	public record TrackerItemStyle
	{
		public Color LineColor { get; set; }
		public Color ImportantTintColor { get; set; }
		public Color ImportantColor { get; set; }
		public Color ImageBackgroundColor { get; set; }
		public Color ImageColor { get; set; }
		public Color Title { get; set; }
		public Color Subtitle { get; set; }
		public Color ItemBackground { get; set; }
		public Color Percent { get; set; }

		public static TrackerItemStyle Resolve(TrackerItemViewModel vm)
		{
			// Reads the four inputs from the item view model and delegates to the flag-based
			// overload.
			return Resolve(vm.IsHighlighted, vm.State, vm.IsRequired, vm.IsDisabled);
		}

		public static TrackerItemStyle Resolve(bool highlighted, TrackerItemState state,
											   bool required, bool disabled)
		{
			var style = new TrackerItemStyle();

			var green = "#56AA59".ToColor();
			var red = "#DD5F5F".ToColor();
			var gray = "#D6D6D6".ToColor();
			var white = ColorGuide.White;
			var lineGray = "#A0A0A0".ToColor();
			var clear = ColorGuide.Clear;
			var black = "#000000".ToColor();
			var disabledColor = "#CCCCCC".ToColor();
			var enabledSubtitle = "#AEAEAE".ToColor();
			var usualCell = "#EEEEF3".ToColor();

            // Цвета в зависимости от результата
            switch (state)
			{
				// Only Succeed, Failed and Waiting are handled, so any other state leaves the
				// icon, icon background and percent colors at their defaults.
				case TrackerItemState.Succeed:
					style.ImageColor = green;
					style.ImageBackgroundColor = clear;
					style.Percent = black;
					break;

				case TrackerItemState.Failed:
					style.ImageColor = red;
					style.ImageBackgroundColor = clear;
					style.Percent = red;
					break;

				case TrackerItemState.Waiting:
					if (disabled)
					{
						style.ImageColor = gray;
						style.ImageBackgroundColor = white;
					}
					else
					{
						style.ImageColor = white;
						style.ImageBackgroundColor = green;
					}
					style.Percent = black;
					break;
			}

            // Для обязательных элементов цвета другие
            if (required)
			{
				// Non-required items never get the Important colors set, so those keep their
				// defaults. For required items, highlighting swaps the pair: white on a green tint
				// instead of green on white.
				if (highlighted)
				{
					style.ImportantColor = white;
					style.ImportantTintColor = green;
				}
				else
				{
					style.ImportantColor = green;
					style.ImportantTintColor = white;
				}
			}

			// Highlighting takes precedence over disabled for the line color, e.g. a highlighted
			// disabled item still gets a white line, while its title stays disabled gray.
			if (highlighted)
			{
				style.LineColor = white;
			}
			else if (disabled)
			{
				style.LineColor = gray;
			}
			else
			{
				style.LineColor = lineGray;
			}

			if (disabled)
			{
				style.Title = disabledColor;
				style.Subtitle = disabledColor;
			}
			else
			{
				style.Title = black;
				style.Subtitle = enabledSubtitle;
			}

			if (highlighted)
			{
				style.ItemBackground = usualCell;
			}
			else
			{
				style.ItemBackground = clear;
			}

			return style;
		}
	}
}
