/*
 * Finds the first item of a type across a model's sections, in section order. Returns null when
 * the model, its sections or a match is missing.
 */
using Nornetix.Core.Presentation.PassPeak;
using System.Linq;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.PassPeak
{
    public static class PassPeakExtensions
    {
        public static PassPeakItem GetItemByType(this PassPeakModel model, ItemType type)
        {
            return model?.Sections?.SelectMany(x => x.Items)?.FirstOrDefault(x => x.PassPeakItemType == type);
        }
    }
}
