/*
 * Models a specialty as an Id and title link, with Unspecified standing for "All" through a null
 * Id.
 */
using Nornetix.Core.Data.Common;
using System.Collections.Generic;
using Nornetix.CrossCutting;

namespace Nornetix.Core.BusinessLogic
{
    public class Speciality : ObjectLink
    {
        public static readonly Speciality Unspecified = new Speciality(null, "All");

        /// <summary>
        /// Equality uses Id only, so any two null-Id specialties compare equal, and null hashes to
        /// 0.
        /// </summary>
        public static readonly IEqualityComparer<Speciality> EqualityComparer =
            new GenericComparer<Speciality>((x, y) => x.Id == y.Id, x => x.Id?.GetHashCode() ?? 0);

        internal Speciality()
        {
        }

        public Speciality(string id, string title)
        {
            Id = id;
            Title = title;
        }
    }
}
