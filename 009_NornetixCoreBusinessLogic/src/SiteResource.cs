/*
 * Names the content areas a site can offer, with equality by name ignoring case, so an instance
 * built from a name read elsewhere matches the predefined one. Equals and GetHashCode follow the
 * same ordinal, case-insensitive rule, which keeps instances usable as dictionary keys and in
 * sets.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic
{
    /// <summary>
    /// A content area a site offers, by the name the site specification lists; compared
    /// case-insensitively, and its text is the name.
    /// </summary>
    public sealed class SiteResource : IEquatable<SiteResource>
    {
        private readonly string _name;

        public static readonly SiteResource Events = new SiteResource("Events");
        public static readonly SiteResource Topics = new SiteResource("Topics");
        public static readonly SiteResource Techniques = new SiteResource("Techniques");
        public static readonly SiteResource Cards = new SiteResource("Cards");
        public static readonly SiteResource QBank = new SiteResource("QBank");
        public static readonly SiteResource Cases = new SiteResource("Cases");
        public static readonly SiteResource Videos = new SiteResource("Videos");
        public static readonly SiteResource Podcasts = new SiteResource("Podcasts");
        public static readonly SiteResource Evidence = new SiteResource("Evidence");
        public static readonly SiteResource Groups = new SiteResource("Groups");

        /// <summary>
        /// Any name is accepted, null included; for example, new SiteResource("qbank") equals
        /// QBank.
        /// </summary>
        public SiteResource(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Every known resource; used when a site specification lists none.
        /// </summary>
        public static IEnumerable<SiteResource> GetAll()
        {
            // A fresh array is built on each call, so a caller that changes it can't change what
            // later calls return.
            return new[] { Events, Topics, Techniques, Cards, QBank, Cases, Videos, Podcasts, Evidence, Groups };
        }

        public bool Equals(SiteResource other)
        {
            return other != null && string.Equals(_name, other._name, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return obj is SiteResource other && Equals(other);
        }

        public override int GetHashCode()
        {
            // A null name hashes to 0, and two null-named resources are equal, since string.Equals
            // treats two nulls as equal.
            return _name is null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(_name);
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
