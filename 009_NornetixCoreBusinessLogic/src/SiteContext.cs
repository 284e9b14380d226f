/*
 * Describes one site: the Id, tenant and catalog info are fixed at construction, and the
 * resources, specialties, colors and properties can be replaced by Update. Session builds it from
 * a site specification and later refreshes it in the background, after which Updated notifies
 * listeners.
 */
using Nornetix.Core.BusinessLogic.Mapping;
using Nornetix.Core.Data;
using Nornetix.Core.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Nornetix.Core.BusinessLogic
{
    public class SiteContext
    {
        private List<SiteResource> resources;
        private List<Speciality> specialties;
        private ColorSet colors;
        private SiteProperites properties;

        /// <summary>
        /// The sequences are copied into lists once, so later changes to the caller's sequences do
        /// not leak in.
        /// </summary>
        public SiteContext(string siteId, SiteInfo info, IEnumerable<SiteResource> resources, IEnumerable<Speciality> specialties, ColorSet colors, SiteProperites properties)
        {
            SiteId = siteId;
            Tenant = new Tenant(siteId);
            Info = info;

            this.resources = resources.ToList();
            this.specialties = specialties.ToList();
            this.colors = colors;
            this.properties = properties;
        }

        public string SiteId { get; }
        public Tenant Tenant { get; }
        public SiteInfo Info { get; }

        public IReadOnlyCollection<SiteResource> Resources => resources;
        public IReadOnlyList<Speciality> Specialties => specialties;
        public ColorSet Colors => colors;
        public SiteProperites Properties => properties;

        public event EventHandler Updated;

        internal void Update(SiteSpecification data)
        {
            // Each field swap is atomic on its own, so a reader sees a whole old list or a whole
            // new list; the four swaps together are not atomic, so a reader can see a mix between
            // them.
            Interlocked.Exchange(ref resources, data.Resources?.Select(x => new SiteResource(x)).ToList() ?? SiteResource.GetAll().ToList());
            Interlocked.Exchange(ref specialties, data.Specialties.Select(x => x.AsSpeciality()).ToList());
            Interlocked.Exchange(ref colors, data.Colors);
            Interlocked.Exchange(ref properties, new SiteProperites(data.VirtualCurriculumProductLink, data.SupportsCME));

            // Raised after all four fields have been replaced.
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }

    public class SiteProperites
    {
        public SiteProperites(string virtualCurriculumProductLink, bool supportsCME)
        {
            VirtualCurriculumProductLink = virtualCurriculumProductLink;
            SupportsCME = supportsCME;
        }

        public string VirtualCurriculumProductLink { get; }
        public bool SupportsCME { get; }
    }
}
