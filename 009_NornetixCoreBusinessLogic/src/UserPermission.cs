/*
 * Represents a permission code as a value object that compares case-insensitively, with the known
 * permissions as static instances built from their codes. Codes are lower-cased on construction,
 * so ToString and the string cast return the lower-case form, and equal permissions share a hash
 * code.
 */
using System;

namespace Nornetix.Core.BusinessLogic
{
    public sealed class UserPermission : IEquatable<UserPermission>
    {
        private readonly string _permission;

        public static readonly UserPermission ViewOwnFacultyMseStatus = (UserPermission) "MSEview";
        public static readonly UserPermission ViewTechinqueGuideSelfMasteryStatus = (UserPermission) "SMviewTG";
        public static readonly UserPermission ViewVideoSelfMasteryStatus = (UserPermission) "SMviewVi";
        public static readonly UserPermission ViewEvidenceSelfMasteryStatus = (UserPermission) "SMviewEv";
        public static readonly UserPermission ViewOwnTaskProgressStatus = (UserPermission) "TPview";
        public static readonly UserPermission TopicsSelfTracking = (UserPermission) "TopicsSelfTracking";
        public static readonly UserPermission QuestionsSelfTracking = (UserPermission) "QuestionsSelfTracking";
        public static readonly UserPermission PodcastsSelfTracking = (UserPermission) "PodcastsSelfTracking";
        public static readonly UserPermission PassPeakPanel = (UserPermission) "PPPanel";
        public static readonly UserPermission NoteSystem = (UserPermission) "Note";
        public static readonly UserPermission FlashCardAdmin = (UserPermission) "FlashCardAdmin";
        public static readonly UserPermission ManageOfflineTopics = (UserPermission) "ManageOfflineTopics";
        public static readonly UserPermission CaseLogs = (UserPermission) "CaseLogs";
        public static readonly UserPermission PostComments = (UserPermission) "PostComments";

        /// <summary>
        /// This cast is the only way to create an instance, since the constructor is private.
        /// </summary>
        public static explicit operator UserPermission(string permissionString)
	    {
		    return new UserPermission(permissionString);
	    }
	    /// <summary>
	    /// A null permission converts to an empty string rather than throwing.
	    /// </summary>
	    public static explicit operator string(UserPermission permissionString) 
	    {
		    return permissionString?.ToString() ?? string.Empty;
	    }
     
	    UserPermission(string permission)
		{
           // Lower-casing here keeps GetHashCode consistent with the case-insensitive Equals;
           // "MSEview" is stored as "mseview".
           _permission = permission.ToLower();
		}

	    public bool Equals(UserPermission other)
	    {
		    return string.Equals(_permission, other._permission, StringComparison.OrdinalIgnoreCase);
	    }

	    public override bool Equals(object obj)
	    {
		    // A raw string is converted first, so a permission equals the string "mseview" or
		    // "MSEVIEW" when its code matches.
		    if (obj is string)
				return Equals((UserPermission) (string) obj);
			return obj is UserPermission && Equals((UserPermission) obj);
	    }
     
	    public override int GetHashCode()
	    {
		    return _permission.GetHashCode();
	    }
     
	    public override string ToString()
	    {
		    return _permission;
	    }
    }
}
