/*
 * Keeps a fixed in-code catalog of the three known sites, with their display text, colors, fonts
 * and domain. Session looks an entry up by site Id when it builds a SiteContext. Most setters are
 * internal, so only this assembly fills the entries, while Domain stays publicly settable.
 */
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.BusinessLogic
{
    public class SiteInfo
    {
        public string Id { get; internal set; }
        public string Family { get; internal set; }
        public string Name { get; internal set; }
        public string Tip { get; internal set; }
        public Appearance Appearance { get; internal set; }
        public string Domain { get; set; }
    }

    public class Appearance
    {
        public string TextColor { get; internal set; }
        public string FillColor { get; internal set; }
        public string TipColor { get; internal set; }
        public bool Invert { get; internal set; }
        /// <summary>
        /// Both font names default to this value, and only the catalog entry with Id "2" overrides
        /// them.
        /// </summary>
        public string FamilyFontName { get; internal set; } = "Montserrat";
        public string NameFontName { get; internal set; } = "Montserrat";
    }

    public static class Sites
    {
        public static IEnumerable<SiteInfo> GetAll() => All;

        /// <summary>
        /// Linear search with ordinal string equality, returning null for an Id that is not in the
        /// catalog, for example Get("3").
        /// </summary>
        public static SiteInfo Get(string id) => All.FirstOrDefault(x => x.Id == id);

        /// <summary>
        /// These entries are built once in the static initializer, and GetAll hands out this same
        /// list rather than a copy.
        /// </summary>
        private static readonly List<SiteInfo> All = new List<SiteInfo>()
        {
            new SiteInfo()
            {
                Id = "4",
                Family = "MB",
                Name = "Step 1",
                Tip = "For 1st and 2nd Year Med Students",
                Appearance = new Appearance
                {
                    TextColor = "#006960",
                    FillColor = "#00655c",
                    TipColor = "#009587",
                },
                Domain = Step1Domain(),
            },
            new SiteInfo()
            {
                Id = "5",
                Family = "MB",
                Name = "Step 2 & 3",
                Tip = "For 3rd and 4th Year Med Students",
                Appearance = new Appearance
                {
                    TextColor = "#077bb1",
                    FillColor = "#056693",
                    TipColor = "#077bb1",
                },
                Domain = Step2Domain(),
            },
            new SiteInfo()
            {
                Id = "2",
                Family = "BULLETS",
                Name = "ORTHO",
                Tip = "For Orthopaedic Surgeons & Providers",
                Appearance = new Appearance
                {
                    Invert = true,
                    TextColor = "#4071b4",
                    FillColor = "#395685",
                    TipColor = "#5372a6",
                    FamilyFontName = "OpenSans-Regular",
                    NameFontName = "OpenSans-SemiBold",
                },
                Domain = OrthoDomain(),
            }
        };

        /// <summary>
        /// Called during static initialization to fill the Domain of the entry with Id "4".
        /// </summary>
        private static string Step1Domain()
        {
            return "step1.qbank.example";
        }

        private static string Step2Domain()
        {
            return "step2.qbank.example";
        }

        private static string OrthoDomain()
        {
            return "www.surgery.example";
        }
    }
}
