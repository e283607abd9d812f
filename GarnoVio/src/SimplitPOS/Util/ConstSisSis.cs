namespace GarnoVio.SimplitPOS.Util
{
    /// <summary>Key under which BasicAuthorizeFilter leaves the caller's id (the auth key) in HttpContext.Items.</summary>
    public static class ConstSisSis
    {
        public const string HEADER_KEY = "clientId";
    }

    /// <summary>Codes and texts BaseGeneric_Controller answers with.</summary>
    public static class ConstSisSisSP
    {
        public const string ERR_701 = "701: Empty authorization key";
        public const string ERR_704 = "704: Authorization key not found";
        public const int ERR_100 = 100;
        public const string ERR_100_MESS = "The request has no data";
        public const string ERR_100_UP_MESS = "There is no data to update";
        public const string SIS_MSG_EXITO = "Successful operation";
    }
}
