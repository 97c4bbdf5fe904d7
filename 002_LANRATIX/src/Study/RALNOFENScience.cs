/*
 * Exposes a static facade in which most members refuse use. Every UserData extension method, and
 * most property accessors, throw NotSupportedException. Seven getters return fixed values while
 * their setters throw, and two auto-properties keep process-wide static state. No member reads or
 * writes UserData, so callers that reach the extension methods fail at run time instead of getting
 * defaults. The nested Keys class holds string constants that nothing in this class reads, and no
 * call order matters.
 */
using RALNOFEN.Study;
using RALNOFEN.Users;
using System;
using System.Linq;
using UnityEngine;

namespace Study
{
    /// <summary>
    /// A deprecated proxy for data specific to science studies.
    /// </summary>
    public static class RALNOFENScience
    {
		// --------------------------------------------------
		// PUBLIC API
		// --------------------------------------------------

		public static string StudyName
        {
            // Both accessors throw, so any read or write of StudyName fails; ProtocolSet,
            // ProtocolKey, AllDownloaded, SessionNumber and SessionCount below follow the same
            // pattern.
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

		public static string ProtocolSet
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

		public static string ProtocolKey
		{
			get => throw new NotSupportedException();
			set => throw new NotSupportedException();
		}

        /// <summary>
        /// One of only two members backed by real storage: a single static slot shared by the whole
        /// process rather than per user, null until assigned.
        /// </summary>
        public static string StudyPassword { get; set; }

        /// <summary>
        /// Only a getter is declared, and it throws, so there is no accessor here that succeeds.
        /// </summary>
        public static string ProtocolName { get => throw new NotSupportedException(); }

        public static bool AllDownloaded
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Static auto-property that reads as DateTime.MinValue until assigned, so a check such as
        /// DateTime.Now &gt;= LockoutRelease is true before anything sets it.
        /// </summary>
        public static DateTime LockoutRelease { get; set; }

        public static int SessionNumber
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public static int SessionCount
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

		public static bool PushLogs
		{
			// Reads succeed with false while assignments throw; the properties from here through
			// ProtocolFileName share this read-a-constant, write-throws pattern.
			get { return false; }
			set { throw new NotSupportedException(); }
		}

		public static string Study
		{
			get { return "default"; }
			set { throw new NotSupportedException(); }
		}

		public static string Organization
		{
			get { return "calvetra"; }
			set { throw new NotSupportedException(); }
		}

		public static string ServerCode
		{
			get { return ""; }
			set { throw new NotSupportedException(); }
		}

		public static bool HasUserBatteries
		{
			get { return false; }
			set { throw new NotSupportedException(); }
		}

		public static string ConditionFileName
		{
			get { return string.Empty; }
			set { throw new NotSupportedException(); }
		}

		public static string ProtocolFileName
		{
			get { return string.Empty; }
			set { throw new NotSupportedException(); }
		}

        // --------------------------------------------------
        // STRING KEY REGISTRY
        // --------------------------------------------------

        public static class Keys
        {
			// These keys are all deprecated and should *NOT* be used
			// (they are kept here in the source for reflection-based checkers).

			public const string StudyName = "StudyName";
            /// <summary>
            /// Most key strings equal their member names, but two differ: LockoutRelease maps to
            /// "Lockout" and StudyPassword to "Password", so a key built with nameof would not
            /// match these.
            /// </summary>
            public const string LockoutRelease = "Lockout";
            public const string SessionCount = "SessionCount";
            public const string StudyPassword = "Password";
            public const string ProtocolSet = "ProtocolSet";
            public const string ProtocolKey = "ProtocolKey";
            public const string AllDownloaded = "AllDownloaded";
			public const string PushLogs = "PushLogs";
			public const string ServerCode = "ServerCode";
			public const string Organization = "Organization";
			public const string Study = "Study";
			public const string HasUserBatteries = "HasUserBatteries";
			public const string ConditionFileName = "ConditionFileName";
			public const string ProtocolFileName = "ProtocolFileName";
		}

		/// <summary>
		/// Each extension method from here on ignores its UserData argument, null included, and
		/// throws NotSupportedException before touching it.
		/// </summary>
		public static string GetStudyName(this UserData userData)
		{
			throw new NotSupportedException();
		}

		public static void SetStudyName(this UserData userData, string studyName)
		{
			throw new NotSupportedException();
		}

		public static string GetProtocolSet(this UserData userData)
		{
			throw new NotSupportedException();
		}

		public static void SetProtocolSet(this UserData userData, string protocolSet)
		{
			throw new NotSupportedException();
		}

		public static string GetProtocolKey(this UserData userData)
		{
			throw new NotSupportedException();
		}

		public static void SetProtocolKey(this UserData userData, string protocolKey)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Return true if the user has downloaded all content for their current session
		/// </summary>
		public static bool GetAllDownloaded(this UserData userData)
		{
			// The body throws, so no download check is performed here.
			throw new NotSupportedException();
		}

		public static int GetSessionNumber(this UserData userData)
		{
			throw new NotSupportedException();
		}

		public static void SetSessionNumber(this UserData userData, int sessionNumber)
		{
			throw new NotSupportedException();
		}

		public static int GetSessionCount(this UserData userData)
		{
			throw new NotSupportedException();
		}

		public static void SetSessionCount(this UserData userData, int sessionCount)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The time when the user will be allowed to proceed with the next session from their lockout.
		/// </summary>
		public static DateTime GetLockoutRelease(this UserData userData)
		{
			// Throws rather than returning the static LockoutRelease property; the two are not
			// connected.
			throw new NotSupportedException();
		}

		public static void SetLockoutRelease(this UserData userData, DateTime lockoutRelease)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// A password that a user will need to enter to progress on from their lockout.
		/// </summary>
		public static string GetStudyPassword(this UserData userData)
		{
			// Throws as well; the static StudyPassword property above is the only stored password
			// value in this class.
			throw new NotSupportedException();
		}

		public static string GetServerCode(this UserData userData)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Check if any session in the user's protocol would leave the user unlocked.
		/// </summary>
		public static bool GetStudyFinished(this UserData userData)
		{
			// Throws without examining any session, so no caller receives a true or false result
			// from it.
			throw new NotSupportedException();
		}
    }
}
