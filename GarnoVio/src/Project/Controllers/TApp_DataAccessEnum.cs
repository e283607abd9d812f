namespace GarnoVio.Project.DataAccess
{
    /// <summary>
    /// Names under which the contingency data of each download is stored (TContingency_OffLine_Model.Method);
    /// GET api/Contingency/{Light,Medium,...} reads the last row stored under the name. The currency list is
    /// stored by the master load as "GetCurrency" (TContingeny_BLL).
    /// </summary>
    public static class TApp_DataAccessEnum
    {
        public const string CONTINGENCY_VERSION_LIGHT = "GetOfflineLight";
        public const string CONTINGENCY_VERSION_MEDIUM = "GetOfflineMedium";
        public const string CONTINGENCY_COSTUMER = "GetClientOffline";
        public const string CONTINGENCY_ITEM = "GetItemOffline";
        public const string CONTINGENCY_CODEBAR = "GetCodBarOffline";
        public const string CONTINGENCY_PART = "GetPartOffline";
        public const string CONTINGENCY_EXIST = "GetExistXDepoOffline";
        public const string CONTINGENCY_LOT = "GetLotOffline";
        public const string CONTINGENCY_TAX = "GetTaxOffline";
        public const string CONTINGENCY_SERIAL = "GetSerialOffline";
        public const string CONTINGENCY_MULTICURRENCY = "GetCurrency";
    }
}
