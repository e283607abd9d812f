namespace GarnoVio.SimplitPOS {
	// The members of TFuncSP that read ConstSP and TConstant (SimplitPOS/ConstSP.cs, TConstant.cs).
	public static partial class TFuncSP {
		/// <summary>The station's offline database (POS_OFFLINE) of the key.</summary>
		public static string PathOfflineDB(string sKey) {
			return PathOfflineDB(sKey, TConstant.POS_OFFLINE);
		}
		// Parameters of the station licence check (ConfigStationDAL): the same licence type, application and
		// system as LicenseV2DAL passes, for the branch of the key.
		public static int GetCountryCode() {
			return ConstSP.Id;
		}
		public static string GetToken() {
			return ConstSP.Inicializacion;
		}
		public static string GetSerialId() {
			return ConstSP.ERP_Application;
		}
	}
}
