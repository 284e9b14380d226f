/*
 * Reads and writes per-site preferences by appending the site Id to each key, for example site "4"
 * gives "HomeSpeciality.4", so each site keeps its own defaults. A getter returns null when
 * nothing has been stored.
 */
namespace Nornetix.Core.BusinessLogic
{
    public class SiteSettings
    {
        private readonly ISettings settings;
        private readonly string homeSpecialityKey;
        private readonly string casesSpecialityKey;

        public SiteSettings(ISettings settings, string siteId)
        {
            this.settings = settings;
            this.homeSpecialityKey = "HomeSpeciality." + siteId;
            this.casesSpecialityKey = "CasesSpeciality." + siteId;
        }

        public string DefaultHomeSpecialty
        {
            get => settings.Get(homeSpecialityKey, null);
            set => settings.Set(homeSpecialityKey, value);
        }

        public string DefaultCasesSpecialty
        {
            get => settings.Get(casesSpecialityKey, null);
            set => settings.Set(casesSpecialityKey, value);
        }
    }
}
