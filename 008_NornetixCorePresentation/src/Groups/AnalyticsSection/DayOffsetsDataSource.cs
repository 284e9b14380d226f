/*
 * Offers a choice of day offsets counted back from the current time, with an undefined entry as
 * the default. Each option shows a day reference name, the date it points to, and a note when the
 * offset is zero.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public class DayOffsetsDataSource : DataSource<Localizable<int>>
{
    public DayOffsetsDataSource(IDateTime now)
        : base(
            Localizable<int>.Undefined,
            new CrossCutting.Data.IntEnumerable(0, 7).Select(offset => new DayOffset(now, offset).CastTo<Localizable<int>>()).ToArray()
        )
    {
    }

    public class DayOffset : Localizable<int>
    {
        private readonly int offset;
        private readonly IDateTime now;

        public DayOffset(IDateTime now, int offset)
            : base(offset, string.Empty)
        {
            this.now = now;
            this.offset = offset;
        }

        public override string ToLocalizedString()
        {
            // For offset 2, the label is the reference name followed by the short date two days
            // before now in brackets; only offset 0 adds the slow-calculation note.
            return $"{new DayReferenceName(now, offset)} ({now.DateTime.AddDays(-offset).ToShortDateString()}){(offset == 0 ? " - slow, life calculation" : string.Empty)}";
        }
    }
}
