using Nornetix.Core;
using Newtonsoft.Json;

namespace Nornetix.Core.Data.SmartLearning
{
	/// <summary>
	/// 
	/// </summary>
	public readonly record struct TimeInterval
	{		
		/// <summary>
		/// 
		/// </summary>
		public DateTimeOffset Start { get; init; }

		/// <summary>
		/// 
		/// </summary>
		public TimeSpan Duration { get; init; }

		/// <summary>
		/// 
		/// </summary>
		[JsonIgnore]
		public DateTimeOffset End => Start + Duration;

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The end is recomputed from Start and Duration, and invariant culture keeps the text
			// the same whatever the thread culture is.
			return FormattableString.Invariant($"[{Start};{Start + Duration};{Duration}]");
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <returns></returns>
		public static TimeInterval From(DateTimeOffset start, DateTimeOffset end)
		{
			// The order is not checked. An end before start gives a negative Duration, and End
			// still gives back the end passed in.
			return new TimeInterval(start, end - start);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Start"></param>
		/// <param name="Duration"></param>
		public TimeInterval(DateTimeOffset Start, TimeSpan Duration)
		{
			// Only Start and Duration are stored. End is derived and ignored by JSON, so the
			// serialized form holds just these two.
			this.Start = Start;
			this.Duration = Duration;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Start"></param>
		/// <param name="Duration"></param>
		public void Deconstruct(out DateTimeOffset Start, out TimeSpan Duration)
		{
			Start = this.Start;
			Duration = this.Duration;
		}
	}
}
