namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// Servers (waiters / service points) of a branch (ServerDAL). ServerDAL fills the placeholders with
    /// names it reads from its hidden string table, which are not decoded; the texts use :name, :boffice and :id.
    /// </summary>
    public static class ServerQuery
    {
        public static string GetServer => @"SELECT CodMeso AS id, Descrip AS name FROM SAMESO WHERE (':name' = '' OR Descrip LIKE '%:name%') AND (':boffice' = '' OR CodSucu = ':boffice') ORDER BY Descrip";
        public static string GetServerDetail => @"SELECT CodMeso AS id, Descrip AS name, CodSucu AS boffice FROM SAMESO WHERE CodMeso = ':id' AND (':boffice' = '' OR CodSucu = ':boffice')";
    }
}
