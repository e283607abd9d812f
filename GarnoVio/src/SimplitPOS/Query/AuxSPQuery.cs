namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Serials of a document line kept apart (TaSpItemFacSerial) until the document gets its number (AuxSPDAL).</summary>
    public static class AuxSPQuery
    {
        public static string TranInsert_TaSpItemFac => @"INSERT INTO TaSpItemFacSerial (bOffice, docType, numeroD, numLine, numLineC, item, serial, qty, isDevol)
                                                          VALUES ('#_@owner_Table_#', '#_@demodoc_#', '#_@numeroD_#', #_@num_linea_#, #_@num_linea_c_#, '#_@cod_articulo_#', '#_@serial_#', #_@cantidad_#, #_@is_devol_#);";
        public static string TranUpdateNumeroD_TaspItemFac => @"UPDATE s SET s.numeroD = f.NumeroD FROM TaSpItemFacSerial s INNER JOIN TaspFac f ON f.NroUnicoL = s.numeroD WHERE s.bOffice = '#_@owner_Table_#';";
    }
}
