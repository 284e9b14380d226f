/*
 * Turns evidence scores into text: Against adds a minus sign and For a plus sign, with one decimal
 * below 10 and none from 10 up.
 */
using System;

namespace Nornetix.Core.Presentation.Formatting
{
	public static class EvidenceValueFormatter
	{
		public static String Against(double value)
		{
			return value.ToString(value < 10 ? "-#.0;;-0.0" : "-#;;-0.0");
		}

		public static String For(double value)
		{
			return value.ToString(value < 10 ? "+#.0;;+0.0" : "+#;;+0.0");
		}

		public static String Format(double value)
		{
			// Rounds up to the next half, so 3.2 becomes 3.5.
			value = Math.Ceiling(value * 2) / 2;
			return value.ToString(value < 10 ? "#.0;#.0;0.0" : "#;#;0.0");
		}
	}
}
