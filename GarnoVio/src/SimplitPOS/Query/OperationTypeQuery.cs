namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Operation types (SAOPER); filters @@filter (name), @@id and @@boffice are filled by OperationTypeDAL.</summary>
    public static class OperationTypeQuery
    {
        public static string GetOperationType => @"SELECT CodOper AS id, Descrip AS name FROM SAOPER WHERE Activo = 1 AND ('@@filter' = '' OR Descrip LIKE '%@@filter%') AND ('@@id' = '' OR CodOper = '@@id') ORDER BY Descrip";
        public static string GetOperationTypeDetail => @"SELECT CodOper AS id, Descrip AS name, TipoClas AS tclass, TipoOper AS opType, Rango AS range FROM SAOPER WHERE CodOper = '@@id'";
    }
}
