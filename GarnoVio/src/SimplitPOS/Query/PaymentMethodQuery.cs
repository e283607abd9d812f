namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Payment methods (SATARJ); filters @@filter (name), @@id and @@boffice are filled by PaymentMethodDAL.</summary>
    public static class PaymentMethodQuery
    {
        public static string GetPaymentMethod => @"SELECT CodTarj AS id, Descrip AS name FROM SATARJ WHERE Activo = 1 AND ('@@filter' = '' OR Descrip LIKE '%@@filter%') AND ('@@id' = '' OR CodTarj = '@@id') ORDER BY Descrip";
        public static string GetPaymentMethodDetail => @"SELECT CodTarj AS id, Descrip AS name FROM SATARJ WHERE CodTarj = '@@id'";
    }
}
