namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// SQL of the electronic-document cases of the spooler (TPublic.UpdateSaint): DTE101 ties a dispatch
    /// guide ({NroUnicoGuia}) to the document of the branch ({CodSucu}) and type ({TipoFac}); the table and
    /// column names ({TablasDOCU}, {CampoGuiaNroUnico}, {CampoCodigo}) are put in by the caller.
    /// </summary>
    public static class TException
    {
        public const string DTE101 = @"UPDATE {TablasDOCU} SET {CampoGuiaNroUnico} = '{NroUnicoGuia}' WHERE CodSucu = '{CodSucu}' AND TipoFac = '{TipoFac}' AND {CampoCodigo} IS NOT NULL";
    }
}
