using System;
using System.Reflection;


///////////////////////////////////////////////////////////////////////////////////
//
//	WINAPPS CORE
//
///////////////////////////////////////////////////////////////////////////////////

namespace GALTAVO.Framework.WinApps {
	///////////////////////////////////////////////////////////////////////////////////
	// 
	//	AssemblyInfo
	// 
	///////////////////////////////////////////////////////////////////////////////////
	
	public class AssemblyInfo {
		// Public Members
		public string CompanyName;
		public string ProductName;
		public string CopyrightYear;
		public string CopyrightStringShort;
		public string CopyrightStringLong;
		public string CopyrightStringFull;
		public string VersionString;
		public string VersionStringFull;
		public Version VersionNumber;
		public bool HasVersion;



		////////////////////////////////////////
		// Public Methods
		////////////////////////////////////////
		
		public AssemblyInfo(Assembly oAssembly) {
			// Populate public members
			CompanyName = ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyCompanyAttribute))).Company ?? "";
			ProductName = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyTitleAttribute))).Title ?? "";
			VersionString = ((AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyFileVersionAttribute)))?.Version ?? "";

			VersionNumber = new Version(VersionString);

			HasVersion = VersionString.Equals("") ? false : true;
			VersionStringFull = HasVersion ? "Version " + VersionString : "";

			CopyrightYear = "";
			CopyrightStringShort = "";
			CopyrightStringLong = "";
			CopyrightStringFull = "";

			string sCopyright = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyCopyrightAttribute), false)).Copyright;
			char chCopyrightSymbol = '©';

			string[] sCopyrightStringInfo = sCopyright.Split(new char[] { chCopyrightSymbol }, StringSplitOptions.RemoveEmptyEntries);

			if (sCopyrightStringInfo.Length > 1) {
				// Get the copyright year
				string sCopyrightYear = sCopyrightStringInfo[1];

				if (sCopyrightYear.Length >= 4) {
					sCopyrightYear = sCopyrightYear.Substring(0, 4);

					int iYear = 0;
					bool bValidYear = int.TryParse(sCopyrightYear, out iYear);

					if (bValidYear) {
						CopyrightYear = sCopyrightYear;
						CopyrightStringShort = chCopyrightSymbol + CopyrightYear;
						CopyrightStringLong = "Copyright " + CopyrightStringShort;
						CopyrightStringFull = CopyrightStringLong + "  " + CompanyName;
					}
				}
			}
		}
	}
}
