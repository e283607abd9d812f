using System;
using System.Collections.Generic;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Keys of the texts the item-delete BLL writes in its answers and traces.
    /// </summary>
    public enum TranslateConstant
    {
        PostItem,
        EndPostItem,
        ItemHaveReceive,
        CheckTheData,
        ErrorSaveItem
    }

    /// <summary>
    /// Texts of TranslateConstant in Spanish and English; a language that does not start with
    /// "en" gets the Spanish text.
    /// </summary>
    public static class TTraducir_BLL
    {
        private static readonly Dictionary<TranslateConstant, (string Es, string En)> oTexts = new Dictionary<TranslateConstant, (string Es, string En)>
        {
            { TranslateConstant.PostItem, ("Inicio del registro de artículos eliminados", "Start of the deleted items record") },
            { TranslateConstant.EndPostItem, ("Fin del registro de artículos eliminados", "End of the deleted items record") },
            { TranslateConstant.ItemHaveReceive, ("No se recibió el artículo", "The item was not received") },
            { TranslateConstant.CheckTheData, ("verifique los datos", "check the data") },
            { TranslateConstant.ErrorSaveItem, ("Error al guardar los artículos eliminados", "Error saving the deleted items") }
        };

        public static string GetTranslate(string sLang, TranslateConstant eKey)
        {
            var oText = oTexts[eKey];
            return (sLang ?? "").StartsWith("en", StringComparison.OrdinalIgnoreCase) ? oText.En : oText.Es;
        }
    }
}
