/*
 * Parses a dotted version string into four integer parts and orders versions part by part.
 * Construction never throws: missing, empty or non-numeric parts become 0, so "" and null both
 * give 0.0.0.0. Every comparison method and operator goes through Compare, which ranks null below
 * any version and treats two nulls as equal.
 */
using System;


///////////////////////////////////////////////////////////////////////////////////
//
//	WINAPPS CORE
//
///////////////////////////////////////////////////////////////////////////////////

namespace GALTAVO.Framework.WinApps {

	///////////////////////////////////////////////////////////////////////////////////
	// 
	//	Version
	// 
	///////////////////////////////////////////////////////////////////////////////////

	public class Version : IComparable<Version>{
		// Private Members
		private string _String;
		/// <summary>
		/// Always exactly four entries: major, minor, build, revision.
		/// </summary>
		private int[] _Number;



		////////////////////////////////////////
		// Public Methods
		////////////////////////////////////////

		public Version(string sVersionString) {
			_String = sVersionString ?? "";
			_Number = new int[4] { 0, 0, 0, 0 };

			string[] sVersionNumbers = _String.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
			
			// Parts past the fourth are not read.
			for (int iIndex = 0; iIndex < Math.Min(sVersionNumbers.Length, 4); iIndex++) {
				// TryParse leaves 0 on failure, so "2.x.5" gives 2.0.5.0.
				_Number[iIndex] = (int.TryParse(sVersionNumbers[iIndex], out _Number[iIndex]) ? _Number[iIndex] : 0);
			}
		}

		public bool IsLessThan(Version oVersion) { return (CompareTo(oVersion) < 0); }
		public bool IsGreaterThan(Version oVersion) { return (CompareTo(oVersion) > 0); }
		public bool Equals(Version oVersion) { return (CompareTo(oVersion) == 0); }

		public int CompareTo(Version oVersion) { return Compare(this, oVersion); }
		/// <summary>
		/// Any object that is not a Version falls back to reference equality.
		/// </summary>
		public override bool Equals(object oObject) { return oObject is Version ? Equals((Version)oObject) : base.Equals(oObject); }
		public override int GetHashCode() { return ((_Number[0] * 397 ^ _Number[1]) * 397 ^ _Number[2]) * 397 ^ _Number[3]; }

		public static bool operator <(Version oVersion_1, Version oVersion_2) { return Compare(oVersion_1, oVersion_2) < 0; }
		public static bool operator <=(Version oVersion_1, Version oVersion_2) { return Compare(oVersion_1, oVersion_2) <= 0; }
		public static bool operator >(Version oVersion_1, Version oVersion_2) { return Compare(oVersion_1, oVersion_2) > 0; }
		public static bool operator >=(Version oVersion_1, Version oVersion_2) { return Compare(oVersion_1, oVersion_2) >= 0; }
		public static bool operator ==(Version oVersion_1, Version oVersion_2) { return Compare(oVersion_1, oVersion_2) == 0; }
		public static bool operator !=(Version oVersion_1, Version oVersion_2) { return Compare(oVersion_1, oVersion_2) != 0; }



		////////////////////////////////////////
		// Public Properties
		////////////////////////////////////////

		public int[] Number { get { return _Number; } }
		public string String { get { return _String; } }

		public int MajorNumber { get { return _Number[0]; } }
		public int MinorNumber { get { return _Number[1]; } }
		public int BuildNumber { get { return _Number[2]; } }
		public int RevisionNumber { get { return _Number[3]; } }



		////////////////////////////////////////
		// Private Methods
		////////////////////////////////////////

		private static int Compare(Version oVersion_1, Version oVersion_2) {
			// The object casts keep these null tests from calling the overloaded == and recursing.
			if ((object)oVersion_1 == null && (object)oVersion_2 == null) { return 0; }
			if ((object)oVersion_1 == null) { return -1; }
			if ((object)oVersion_2 == null) { return 1; }

			for (int iIndex = 0; iIndex < 4; iIndex++) {
				if (oVersion_1._Number[iIndex] > oVersion_2._Number[iIndex]) { return 1; }
				if (oVersion_1._Number[iIndex] < oVersion_2._Number[iIndex]) { return -1; }
			}

			return 0;
		}
	}
}
